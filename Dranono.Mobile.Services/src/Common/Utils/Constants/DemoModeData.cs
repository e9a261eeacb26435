namespace Dranono.Mobile.Services.Common.Utils.Constants
{
    /// <summary>
    /// The people and places the demo data shares. The seller is the demo user.
    /// </summary>
    public static class DemoModeData
    {
        public const string HeadOfficePhoneNumber = "0121 496 0000";

        public static class UserList
        {
            public static class Seller { public const string Name = "Sam Example"; }
            public static class Expert { public const string Name = "Jordan Ellis"; }
            public static class Buyer1 { public const string Name = "Alex Morgan"; }
            public static class Buyer2 { public const string Name = "Jamie Reid"; }
            public static class Buyer3 { public const string Name = "Taylor Brooks"; }
            public static class Buyer4 { public const string Name = "Casey Lane"; }
            public static class Buyer5 { public const string Name = "Morgan Price"; }
            public static class BuyerMaryWalters { public const string Name = "Mary Walters"; }
            public static class BuyerSeller { public const string Name = "Riley Shaw"; }
        }

        public static class PropertyList
        {
            public static class NinetyEightSilvermereRoad { public const string Address = "98 Silvermere Road, Birmingham, B26 3XA"; }
            public static class SixtyFiveBarfordRoad { public const string Address = "65 Barford Road, Shirley, B90 3QR"; }
            public static class SixtyFourBarfordRoad { public const string Address = "64 Barford Road, Shirley, B90 3QR"; }
            public static class SeventyFranktonClose { public const string Address = "70 Frankton Close, Solihull"; }
            public static class SeventySixWixfordGrove { public const string Address = "76 Wixford Grove, Shirley"; }
        }
    }
}
