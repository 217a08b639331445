// The resource ids that the Android build makes from Resources/ (and, for snackbar_text and
// MaterialAlertDialog.Material3, from the Material library); tab_layout keeps the value
// 2131362405 (0x7F0A0265) that the app gave it.
namespace _Microsoft.Android.Resource.Designer
{
	public class ResourceConstant
	{
		public class Animation
		{
			public const int anim_generator_text = 0x7F010000;
			public const int fade_in = 0x7F010001;
			public const int hold = 0x7F010002;
		}

		public class Color
		{
			public const int deep_black = 0x7F050000;
			public const int primary_button_text = 0x7F050001;
			public const int text_secondary = 0x7F050002;
			public const int white = 0x7F050003;
		}

		public class Drawable
		{
			public const int ic_envelope = 0x7F070000;
			public const int ic_female = 0x7F070001;
			public const int ic_heart = 0x7F070002;
			public const int ic_heart_1 = 0x7F070003;
			public const int ic_heart_2 = 0x7F070004;
			public const int ic_heart_o = 0x7F070005;
			public const int ic_info = 0x7F070006;
			public const int ic_lock = 0x7F070007;
			public const int ic_male = 0x7F070008;
			public const int ic_sort = 0x7F070009;
		}

		public class Id
		{
			public const int action_gender_female = 0x7F0A0000;
			public const int action_gender_male = 0x7F0A0001;
			public const int action_search = 0x7F0A0002;
			public const int action_sort = 0x7F0A0003;
			public const int back_button = 0x7F0A0004;
			public const int bannerContainer = 0x7F0A0005;
			public const int bottomNavigation = 0x7F0A0006;
			public const int chip_group = 0x7F0A0007;
			public const int coordinatorLayout = 0x7F0A0008;
			public const int draw_button = 0x7F0A0009;
			public const int favorite_button = 0x7F0A000A;
			public const int fragment_favorites = 0x7F0A000B;
			public const int fragment_generator = 0x7F0A000C;
			public const int fragment_list = 0x7F0A000D;
			public const int fragment_settings = 0x7F0A000E;
			public const int linearLayout = 0x7F0A000F;
			public const int name_text_view = 0x7F0A0010;
			public const int recyclerView = 0x7F0A0011;
			public const int recycler_view = 0x7F0A0012;
			public const int snackbar_text = 0x7F0A0013;
			public const int textView = 0x7F0A0014;
			public const int toolbar = 0x7F0A0015;
			public const int viewPager = 0x7F0A0016;
			public const int webView = 0x7F0A0017;
			public const int tab_layout = 0x7F0A0265;
		}

		public class Layout
		{
			public const int ActivityMain = 0x7F0D0000;
			public const int ActivityPrivacy = 0x7F0D0001;
			public const int ActivityUpdate = 0x7F0D0002;
			public const int FragmentSettings = 0x7F0D0003;
			public const int activity_privacy = 0x7F0D0004;
			public const int cell_chip_item = 0x7F0D0005;
			public const int custom_toast = 0x7F0D0006;
			public const int fragment_favorite = 0x7F0D0007;
			public const int fragment_generator = 0x7F0D0008;
			public const int fragment_list = 0x7F0D0009;
		}

		public class Menu
		{
			public const int bottom_navigation_menu = 0x7F0F0000;
			public const int favorite_menu = 0x7F0F0001;
			public const int gender_female_menu = 0x7F0F0002;
			public const int gender_male_menu = 0x7F0F0003;
		}

		public class String
		{
			public const int cancel = 0x7F130000;
			public const int press_second_time_to_exit = 0x7F130001;
			public const int product_dialog_no_email = 0x7F130002;
		}

		public class Style
		{
			public const int AppTheme = 0x7F140000;
			public const int BrowserTheme = 0x7F140001;
			public const int MaterialAlertDialog_Material3 = 0x7F140002;
		}
	}
}
