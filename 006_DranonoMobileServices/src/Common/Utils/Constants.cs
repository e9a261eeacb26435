namespace Dranono.Mobile.Services.Common.Utils
{
    public static class Constants
    {
        /// <summary>
        /// The UK counties offered for an address, as shown to the user.
        /// </summary>
        public static class UKCounties
        {
            public const string Aberdeenshire = "Aberdeenshire";
            public const string Angus = "Angus";
            public const string ArgyllAndBute = "Argyll and Bute";
            public const string Ayrshire = "Ayrshire";
            public const string Bedfordshire = "Bedfordshire";
            public const string Belfast = "Belfast";
            public const string Berkshire = "Berkshire";
            public const string BlaenauGwent = "Blaenau Gwent";
            public const string Bridgend = "Bridgend";
            public const string Bristol = "Bristol";
            public const string Buckinghamshire = "Buckinghamshire";
            public const string Caerphilly = "Caerphilly";
            public const string Cambridgeshire = "Cambridgeshire";
            public const string Cardiff = "Cardiff";
            public const string Carmarthenshire = "Carmarthenshire";
            public const string Ceredigion = "Ceredigion";
            public const string ChannelIslands = "Channel Islands";
            public const string Cheshire = "Cheshire";
            public const string Clackmannanshire = "Clackmannanshire";
            public const string Co_Antrim = "Co. Antrim";
            public const string Co_Armagh = "Co. Armagh";
            public const string Co_Down = "Co. Down";
            public const string Co_Durham = "Co. Durham";
            public const string Co_Fermanagh = "Co. Fermanagh";
            public const string Co_Londonderry = "Co. Londonderry";
            public const string Co_Tyrone = "Co. Tyrone";
            public const string Conwy = "Conwy";
            public const string Cornwall = "Cornwall";
            public const string Cumbria = "Cumbria";
            public const string Denbighshire = "Denbighshire";
            public const string Derbyshire = "Derbyshire";
            public const string Devon = "Devon";
            public const string Dorset = "Dorset";
            public const string DumfriesAndGalloway = "Dumfries and Galloway";
            public const string Dunbartonshire = "Dunbartonshire";
            public const string EastLothian = "East Lothian";
            public const string EastRidingofYorkshire = "East Riding of Yorkshire";
            public const string EastSussex = "East Sussex";
            public const string EileanSiar = "Eilean Siar";
            public const string Essex = "Essex";
            public const string Falkirk = "Falkirk";
            public const string Fife = "Fife";
            public const string Flintshire = "Flintshire";
            public const string Gloucestershire = "Gloucestershire";
            public const string GreaterLondon = "Greater London";
            public const string GreaterManchester = "Greater Manchester";
            public const string Gwynedd = "Gwynedd";
            public const string Hampshire = "Hampshire";
            public const string Herefordshire = "Herefordshire";
            public const string Hertfordshire = "Hertfordshire";
            public const string Highland = "Highland";
            public const string Inverclyde = "Inverclyde";
            public const string IsleOfAnglesey = "Isle of Anglesey";
            public const string IsleOfMan = "Isle of Man";
            public const string IsleOfWight = "Isle of Wight";
            public const string IslesOfScilly = "Isles of Scilly";
            public const string Kent = "Kent";
            public const string Lanarkshire = "Lanarkshire";
            public const string Lancashire = "Lancashire";
            public const string Leicestershire = "Leicestershire";
            public const string Lincolnshire = "Lincolnshire";
            public const string Merseyside = "Merseyside";
            public const string MerthyrTydfil = "Merthyr Tydfil";
            public const string Midlothian = "Midlothian";
            public const string Monmouthshire = "Monmouthshire";
            public const string Moray = "Moray";
            public const string NeathPortTalbot = "Neath Port Talbot";
            public const string Newport = "Newport";
            public const string Norfolk = "Norfolk";
            public const string NorthYorkshire = "North Yorkshire";
            public const string Northamptonshire = "Northamptonshire";
            public const string Northumberland = "Northumberland";
            public const string Nottinghamshire = "Nottinghamshire";
            public const string OrkneyIslands = "Orkney Islands";
            public const string Oxfordshire = "Oxfordshire";
            public const string Pembrokeshire = "Pembrokeshire";
            public const string PerthAndKinross = "Perth and Kinross";
            public const string Powys = "Powys";
            public const string Renfrewshire = "Renfrewshire";
            public const string RhonddaCynonTaff = "Rhondda Cynon Taff";
            public const string Rutland = "Rutland";
            public const string ScottishBorders = "Scottish Borders";
            public const string Shropshire = "Shropshire";
            public const string Somerset = "Somerset";
            public const string SouthYorkshire = "South Yorkshire";
            public const string Staffordshire = "Staffordshire";
            public const string Stirlingshire = "Stirlingshire";
            public const string Suffolk = "Suffolk";
            public const string Surrey = "Surrey";
            public const string Swansea = "Swansea";
            public const string TheValeOfGlamorgan = "The Vale of Glamorgan";
            public const string Torfaen = "Torfaen";
            public const string TyneAndWear = "Tyne and Wear";
            public const string Warwickshire = "Warwickshire";
            public const string WestLothian = "West Lothian";
            public const string WestMidlands = "West Midlands";
            public const string WestSussex = "West Sussex";
            public const string WestYorkshire = "West Yorkshire";
            public const string Wiltshire = "Wiltshire";
            public const string Worcestershire = "Worcestershire";
            public const string Wrexham = "Wrexham";
        }
    }
}
