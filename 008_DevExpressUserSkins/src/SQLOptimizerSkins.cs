/*
 * Supplies six fixed skin entries through read-only properties, one per skin. No state is kept:
 * each getter builds and returns a new two-element array, so a caller that edits the result
 * doesn't change what later reads return.
 */
namespace DevExpress.UserSkins {
	public class SQLOptimizerSkins {
		public SQLOptimizerSkins() {
		}
		
		public string[] SkinInfo1 {
			get {
				string[] strings = new string[2];
				strings[0] = "SO_SessionTabs";
				// The second element is the first one lowercased with a trailing dot, and the
				// other five properties follow the same pattern.
				strings[1] = "so_sessiontabs.";
				return strings;
			}
		}
		
		public string[] SkinInfo2 {
			get {
				string[] strings = new string[2];
				strings[0] = "SO_Blue";
				strings[1] = "so_blue.";
				return strings;
			}
		}
		
		public string[] SkinInfo3 {
			get {
				string[] strings = new string[2];
				strings[0] = "SO_SessionBar";
				strings[1] = "so_sessionbar.";
				return strings;
			}
		}
		
		public string[] SkinInfo4 {
			get {
				string[] strings = new string[2];
				strings[0] = "SO_MainMenu";
				strings[1] = "so_mainmenu.";
				return strings;
			}
		}
		
		public string[] SkinInfo5 {
			get {
				string[] strings = new string[2];
				strings[0] = "NoneBackColorSkin_Lilian";
				strings[1] = "nonebackcolorskin_lilian.";
				return strings;
			}
		}
		
		public string[] SkinInfo6 {
			get {
				string[] strings = new string[2];
				strings[0] = "NoBorderTabSkin";
				strings[1] = "nobordertabskin.";
				return strings;
			}
		}
	}
}
