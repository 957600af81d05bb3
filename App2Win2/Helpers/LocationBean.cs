/*
 * Holds a latitude and a longitude as two settable doubles.
 */
namespace App2Win_2.Helpers
{
    public class LocationBean
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
