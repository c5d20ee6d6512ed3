#pragma warning disable 1591

namespace Ouya_Test {
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		private Resource() {
			Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public static void UpdateIdValues() {
		}
		public partial class Attribute {

			private Attribute() {
			}
		}
		public partial class Drawable {
			
			// aapt resource value: 0x7f020000
			public const int Icon = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int ouya_icon = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int Splash = 2130837506;

			private Drawable() {
			}
		}
		
		public partial class String {
			
			// aapt resource value: 0x7f030001
			public const int ApplicationName = 2130903041;
			
			// aapt resource value: 0x7f030000
			public const int Hello = 2130903040;

			private String() {
			}
		}
		
		public partial class Style {
			
			// aapt resource value: 0x7f040000
			public const int Theme_Splash = 2130968576;

			private Style() {
			}
		}
	}
}
#pragma warning restore 1591
