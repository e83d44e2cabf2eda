// Stand-in for the resource designer that a real .NET for Android build generates from DogNameGenerator.Droid/Resources/.
namespace _Microsoft.Android.Resource.Designer;

/// <summary>
/// Each id is a fixed constant written here, while a real build assigns ids when it compiles the
/// resources, so the numbers of the two need not match.
/// </summary>
public class ResourceConstant
{
	public static class Animation
	{
		public const int animate_fade_enter = 0x7f010000;
		public const int animate_fade_exit = 0x7f010001;
		public const int blink_animation = 0x7f010002;
	}
	public static class Color
	{
		public const int accentColor = 0x7f020000;
		public const int hintColor = 0x7f020001;
		public const int primaryColor = 0x7f020002;
		public const int primaryDarkColor = 0x7f020003;
		public const int secondaryTextColor = 0x7f020004;
		public const int tintColor2 = 0x7f020005;
	}
	public static class Drawable
	{
		public const int ic_add = 0x7f030000;
		public const int ic_back = 0x7f030001;
		public const int ic_copy = 0x7f030002;
		public const int ic_delete = 0x7f030003;
		public const int ic_dice = 0x7f030004;
		public const int ic_edit = 0x7f030005;
		public const int ic_envelope = 0x7f030006;
		public const int ic_female = 0x7f030007;
		public const int ic_heart_1 = 0x7f030008;
		public const int ic_heart_2 = 0x7f030009;
		public const int ic_info = 0x7f03000a;
		public const int ic_list = 0x7f03000b;
		public const int ic_lock = 0x7f03000c;
		public const int ic_logo = 0x7f03000d;
		public const int ic_male = 0x7f03000e;
		public const int ic_search = 0x7f03000f;
		public const int ic_settings = 0x7f030010;
		public const int ic_sort = 0x7f030011;
	}
	public static class Id
	{
		public const int action_female = 0x7f040000;
		public const int action_filter = 0x7f040001;
		public const int action_male = 0x7f040002;
		public const int action_search = 0x7f040003;
		public const int action_settings = 0x7f040004;
		public const int action_unisex = 0x7f040005;
		public const int backImageView = 0x7f040006;
		public const int bannerContainer = 0x7f040007;
		public const int bottom_navigation = 0x7f040008;
		public const int chipGroup = 0x7f040009;
		public const int coordinator_layout = 0x7f04000a;
		public const int drawImageView = 0x7f04000b;
		public const int favoriteImageView = 0x7f04000c;
		public const int generatorSwitchToBoy = 0x7f04000d;
		public const int generatorSwitchToGirl = 0x7f04000e;
		public const int nameTextView = 0x7f04000f;
		public const int recyclerView = 0x7f040010;
		public const int recycler_view = 0x7f040011;
		public const int snackbar_text = 0x7f040012;
		public const int tabs = 0x7f040013;
		public const int text = 0x7f040014;
		public const int toasty = 0x7f040015;
		public const int toolbar = 0x7f040016;
		public const int viewpager = 0x7f040017;
		public const int webView = 0x7f040018;
	}
	public static class Layout
	{
		public const int activity_main = 0x7f050000;
		public const int activity_privacy = 0x7f050001;
		public const int activity_toast = 0x7f050002;
		public const int activity_update = 0x7f050003;
		public const int browserPage = 0x7f050004;
		public const int chip = 0x7f050005;
		public const int fragment_favorite = 0x7f050006;
		public const int fragment_generator = 0x7f050007;
		public const int fragment_list = 0x7f050008;
		public const int fragment_settings = 0x7f050009;
		public const int item_favorite = 0x7f05000a;
		public const int item_name = 0x7f05000b;
		public const int item_radio = 0x7f05000c;
		public const int item_setting = 0x7f05000d;
	}
	public static class Menu
	{
		public const int menu_bottom_navigation = 0x7f060000;
		public const int menu_nav_generator = 0x7f060001;
		public const int menu_nav_generator_girl = 0x7f060002;
		public const int menu_nav_home = 0x7f060003;
	}
	public static class String
	{
		public const int app_name = 0x7f070000;
		public const int az = 0x7f070001;
		public const int cancel = 0x7f070002;
		public const int continue_text = 0x7f070003;
		public const int error_message_email = 0x7f070004;
		public const int favorites = 0x7f070005;
		public const int generator = 0x7f070006;
		public const int name_hint = 0x7f070007;
		public const int no_results = 0x7f070008;
		public const int onBackPressed = 0x7f070009;
		public const int privacy_accept = 0x7f07000a;
		public const int privacy_policy = 0x7f07000b;
		public const int privacy_text = 0x7f07000c;
		public const int save = 0x7f07000d;
		public const int search = 0x7f07000e;
		public const int settings = 0x7f07000f;
		public const int sort = 0x7f070010;
		public const int switch_to_boy = 0x7f070011;
		public const int switch_to_girl = 0x7f070012;
	}
	public static class Style
	{
		public const int AppTheme = 0x7f080000;
		public const int BrowserTheme = 0x7f080001;
		public const int Theme_App_Dialog_Dark = 0x7f080002;
	}
}
