/*
 * Holds one coupon, either as listed by the backend or built from a fresh extraction result.
 * FromExtraction copies the matching fields of a RequestExtractionApiResult into a new model.
 */
namespace App2Win_2.Models
{
    public class CouponModel
    {
        public string CouponCode { get; set; }

        public bool IsErogated { get; set; }
        public bool IsShopZero { get; set; }

        public string ExtractionDate { get; set; }
        public string ExtractionTime { get; set; }

        public string ShopName { get; set; }
        public string MallName { get; set; }

        public bool IsMallClosed { get; set; }

        public string QrCodeUrl { get; set; }
        public string DiscountValue { get; set; }

        
        public string FextrAccessMode { get; set; }
        public int FextrThreshold { get; set; }
        public int FextrMissingPlay { get; set; }
        public bool IsFextrGained { get; set; }
        public string EventCloseDate { get; set; }

        /// <summary>
        /// A null result gives an empty model. Otherwise every field the two types share is copied,
        /// and IsErogated is always set to false. IsWonExtraction and IsUserFilled exist only on
        /// the result and are not copied.
        /// </summary>
        internal static CouponModel FromExtraction(Helpers.RequestExtractionApiResult res)
        {
            if (res == null)
                return new CouponModel();
            return new CouponModel()
            {
                CouponCode = res.CouponCode,
                IsErogated = false,
                IsShopZero = res.IsShopZero,
                ExtractionDate = res.ExtractionDate,
                ExtractionTime = res.ExtractionTime,
                ShopName = res.ShopName,
                MallName = res.MallName,
                IsMallClosed = res.IsMallClosed,
                QrCodeUrl = res.QrCodeUrl,
                DiscountValue = res.DiscountValue,

                FextrThreshold = res.FextrThreshold,
                FextrAccessMode = res.FextrAccessMode,
                FextrMissingPlay = res.FextrMissingPlay,
                IsFextrGained = res.IsFextrGained,
                EventCloseDate = res.EventCloseDate

            };
        }
    }
}
