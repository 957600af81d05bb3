using System;
using System.Text.RegularExpressions;

namespace App2Win_2.Helpers
{
    class A2WUtils
    {

        public static bool EmailIsValid(string emailaddress)
        {
            string validemailaddress = emailaddress.Trim();
            Regex regex = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
            Match match = regex.Match(validemailaddress);
            return match.Success;
        }
    }

}
