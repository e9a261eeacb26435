/*
 * Lazily builds one shared resource dictionary filled from its paired XAML, though the public
 * constructor can still make separate copies.
 */
using Xamarin.Forms.Xaml;

namespace Dranono.Mobile.Core
{
    public partial class PBResourceDictionary : Xamarin.Forms.ResourceDictionary
    {
        static private PBResourceDictionary _Instance;
        static public PBResourceDictionary Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new PBResourceDictionary();
                }

                return _Instance;
            }
        }
        public PBResourceDictionary()
		{
			// InitializeComponent loads the resources declared in the paired XAML markup into this
			// dictionary.
			InitializeComponent();
		}
    }
}
