using Android.Runtime;

namespace DevExpress.XamarinForms.DataGrid.Android {
    public partial class Resource {
		public class Xml {
			public static int image_share_filepaths = 0x7f100000;
			public static int standalone_badge = 0x7f100001;
			public static int standalone_badge_gravity_bottom_end = 0x7f100002;
			public static int standalone_badge_gravity_bottom_start = 0x7f100003;
			public static int standalone_badge_gravity_top_start = 0x7f100004;
			public static int standalone_badge_offset = 0x7f100005;

			static Xml() {
				ResourceIdManager.UpdateIdValues();
			}
		};
	}
}
