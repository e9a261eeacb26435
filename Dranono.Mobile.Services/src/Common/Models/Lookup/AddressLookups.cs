/*
 * Supplies address lookup data: a UK county table kept in a shared static dictionary, and a
 * translation from Australian state and territory codes to full names. The static constructor
 * builds the table on the first use of the class, and Refresh rebuilds it through the same Setup
 * path, so both routes produce the same content. The county table maps each name to itself, so its
 * key and display value match. The Australian translation is a stateless switch that never touches
 * the dictionary.
 */
using System.Collections.Generic;
using Dranono.Mobile.Services.Common.Utils;
using Dranono.Mobile.Services.Common.Utils.Constants;

namespace Dranono.Mobile.Services.Common.Models.Lookup
{
    public static class AddressLookups
    {
        /// <summary>
        /// Public and writable, so any caller may change or replace it; Setup assigns a new
        /// instance each time, so a reference taken before a Refresh keeps pointing at the old
        /// dictionary and does not see the rebuilt one.
        /// </summary>
        public static Dictionary<string, string> Counties;

        /// <summary>
        /// Runs once, before the first access to any member of the class, so Counties is filled
        /// before anyone can read it; if building the table throws, every later use of the class
        /// fails with a TypeInitializationException.
        /// </summary>
        static AddressLookups()
        {
            Setup();
        }

        /// <summary>
        /// Rebuilds the county table from scratch, discarding any entries that callers added or
        /// removed since the last build.
        /// </summary>
        public static void Refresh()
        {
            Setup();
        }

        /// <summary>
        /// Single entry point shared by the static constructor and Refresh, so any further lookup
        /// table added here is built on both paths.
        /// </summary>
        private static void Setup()
        {
            SetupUKCounties();
        }

        /// <summary>
        /// The collection initializer fills a new dictionary before the assignment, so Counties is
        /// replaced only after every entry has been added.
        /// </summary>
        private static void SetupUKCounties()
        {
            // Each entry uses the same constant as key and value. The initializer calls Add once
            // per pair, so if two constants ever held the same string, Add would throw an
            // ArgumentException and the static constructor would fail. Lookups use the default
            // case-sensitive comparer, so keys must be given with exactly the constants' casing.
            Counties = new Dictionary<string, string>
            {
                { UKCounties.Aberdeenshire, UKCounties.Aberdeenshire },
                { UKCounties.Angus, UKCounties.Angus },
                { UKCounties.ArgyllAndBute, UKCounties.ArgyllAndBute },
                { UKCounties.Ayrshire, UKCounties.Ayrshire },
                { UKCounties.Bedfordshire, UKCounties.Bedfordshire },
                { UKCounties.Belfast, UKCounties.Belfast },
                { UKCounties.Berkshire, UKCounties.Berkshire },
                { UKCounties.BlaenauGwent, UKCounties.BlaenauGwent },
                { UKCounties.Bridgend, UKCounties.Bridgend },
                { UKCounties.Bristol, UKCounties.Bristol },
                { UKCounties.Buckinghamshire, UKCounties.Buckinghamshire },
                { UKCounties.Caerphilly, UKCounties.Caerphilly },
                { UKCounties.Cambridgeshire, UKCounties.Cambridgeshire },
                { UKCounties.Cardiff, UKCounties.Cardiff },
                { UKCounties.Carmarthenshire, UKCounties.Carmarthenshire },
                { UKCounties.Ceredigion, UKCounties.Ceredigion },
                { UKCounties.ChannelIslands, UKCounties.ChannelIslands },
                { UKCounties.Cheshire, UKCounties.Cheshire },
                { UKCounties.Clackmannanshire, UKCounties.Clackmannanshire },
                { UKCounties.Co_Antrim, UKCounties.Co_Antrim },
                { UKCounties.Co_Armagh, UKCounties.Co_Armagh },
                { UKCounties.Co_Down, UKCounties.Co_Down },
                { UKCounties.Co_Durham, UKCounties.Co_Durham },
                { UKCounties.Co_Fermanagh, UKCounties.Co_Fermanagh },
                { UKCounties.Co_Londonderry, UKCounties.Co_Londonderry },
                { UKCounties.Co_Tyrone, UKCounties.Co_Tyrone },
                { UKCounties.Conwy, UKCounties.Conwy },
                { UKCounties.Cornwall, UKCounties.Cornwall },
                { UKCounties.Cumbria, UKCounties.Cumbria },
                { UKCounties.Denbighshire, UKCounties.Denbighshire },
                { UKCounties.Derbyshire, UKCounties.Derbyshire },
                { UKCounties.Devon, UKCounties.Devon },
                { UKCounties.Dorset, UKCounties.Dorset },
                { UKCounties.DumfriesAndGalloway, UKCounties.DumfriesAndGalloway },
                { UKCounties.Dunbartonshire, UKCounties.Dunbartonshire },
                { UKCounties.EastLothian, UKCounties.EastLothian },
                { UKCounties.EastRidingofYorkshire, UKCounties.EastRidingofYorkshire },
                { UKCounties.EastSussex, UKCounties.EastSussex },
                { UKCounties.EileanSiar, UKCounties.EileanSiar },
                { UKCounties.Essex, UKCounties.Essex },
                { UKCounties.Falkirk, UKCounties.Falkirk },
                { UKCounties.Fife, UKCounties.Fife },
                { UKCounties.Flintshire, UKCounties.Flintshire },
                { UKCounties.Gloucestershire, UKCounties.Gloucestershire },
                { UKCounties.GreaterLondon, UKCounties.GreaterLondon },
                { UKCounties.GreaterManchester, UKCounties.GreaterManchester },
                { UKCounties.Gwynedd, UKCounties.Gwynedd },
                { UKCounties.Hampshire, UKCounties.Hampshire },
                { UKCounties.Herefordshire, UKCounties.Herefordshire },
                { UKCounties.Hertfordshire, UKCounties.Hertfordshire },
                { UKCounties.Highland, UKCounties.Highland },
                { UKCounties.Inverclyde, UKCounties.Inverclyde },
                { UKCounties.IsleOfAnglesey, UKCounties.IsleOfAnglesey },
                { UKCounties.IsleOfMan, UKCounties.IsleOfMan },
                { UKCounties.IsleOfWight, UKCounties.IsleOfWight },
                { UKCounties.IslesOfScilly, UKCounties.IslesOfScilly },
                { UKCounties.Kent, UKCounties.Kent },
                { UKCounties.Lanarkshire, UKCounties.Lanarkshire },
                { UKCounties.Lancashire, UKCounties.Lancashire },
                { UKCounties.Leicestershire, UKCounties.Leicestershire },
                { UKCounties.Lincolnshire, UKCounties.Lincolnshire },
                { UKCounties.Merseyside, UKCounties.Merseyside },
                { UKCounties.MerthyrTydfil, UKCounties.MerthyrTydfil },
                { UKCounties.Midlothian, UKCounties.Midlothian },
                { UKCounties.Monmouthshire, UKCounties.Monmouthshire },
                { UKCounties.Moray, UKCounties.Moray },
                { UKCounties.NeathPortTalbot, UKCounties.NeathPortTalbot },
                { UKCounties.Newport, UKCounties.Newport },
                { UKCounties.Norfolk, UKCounties.Norfolk },
                { UKCounties.NorthYorkshire, UKCounties.NorthYorkshire },
                { UKCounties.Northamptonshire, UKCounties.Northamptonshire },
                { UKCounties.Northumberland, UKCounties.Northumberland },
                { UKCounties.Nottinghamshire, UKCounties.Nottinghamshire },
                { UKCounties.OrkneyIslands, UKCounties.OrkneyIslands },
                { UKCounties.Oxfordshire, UKCounties.Oxfordshire },
                { UKCounties.Pembrokeshire, UKCounties.Pembrokeshire },
                { UKCounties.PerthAndKinross, UKCounties.PerthAndKinross },
                { UKCounties.Powys, UKCounties.Powys },
                { UKCounties.Renfrewshire, UKCounties.Renfrewshire },
                { UKCounties.RhonddaCynonTaff, UKCounties.RhonddaCynonTaff },
                { UKCounties.Rutland, UKCounties.Rutland },
                { UKCounties.ScottishBorders, UKCounties.ScottishBorders },
                { UKCounties.Shropshire, UKCounties.Shropshire },
                { UKCounties.Somerset, UKCounties.Somerset },
                { UKCounties.SouthYorkshire, UKCounties.SouthYorkshire },
                { UKCounties.Staffordshire, UKCounties.Staffordshire },
                { UKCounties.Stirlingshire, UKCounties.Stirlingshire },
                { UKCounties.Suffolk, UKCounties.Suffolk },
                { UKCounties.Surrey, UKCounties.Surrey },
                { UKCounties.Swansea, UKCounties.Swansea },
                { UKCounties.TheValeOfGlamorgan, UKCounties.TheValeOfGlamorgan },
                { UKCounties.Torfaen, UKCounties.Torfaen },
                { UKCounties.TyneAndWear, UKCounties.TyneAndWear },
                { UKCounties.Warwickshire, UKCounties.Warwickshire },
                { UKCounties.WestLothian, UKCounties.WestLothian },
                { UKCounties.WestMidlands, UKCounties.WestMidlands },
                { UKCounties.WestSussex, UKCounties.WestSussex },
                { UKCounties.WestYorkshire, UKCounties.WestYorkshire },
                { UKCounties.Wiltshire, UKCounties.Wiltshire },
                { UKCounties.Worcestershire, UKCounties.Worcestershire },
                { UKCounties.Wrexham, UKCounties.Wrexham }
            };
        }

        /// <summary>
        /// Maps an upper-case abbreviation to the full state or territory name, e.g. "VIC" returns
        /// "Victoria" and "WA" returns "Western Australia".
        /// </summary>
        public static string AustralianCountyNames(string abbreviation)
        {
            // Cases compare the whole string exactly, so "nsw", " NSW" or "New South Wales" all
            // fall through to default; a null argument also reaches default rather than throwing.
            switch (abbreviation)
            {
                case "NSW":
                    return "New South Wales";
                case "ACT":
                    return "Australian Capital Territory";
                case "VIC":
                    return "Victoria";
                case "QLD":
                    return "Queensland";
                case "SA":
                    return "South Australia";
                case "WA":
                    return "Western Australia";
                case "TAS":
                    return "Tasmania";
                case "NT":
                    return "Northern Territory ";
                default:
                    // Null marks an unrecognised code, so callers must check the result before
                    // using it as a name.
                    return null;
            }
        }
    }
}
