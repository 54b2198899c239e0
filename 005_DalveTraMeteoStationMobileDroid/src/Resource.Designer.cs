// Resource designer of part 005 (the ids of its Resources folder), written by Resources/generate-designer.py;
// numbered the way aapt numbers them (0x7fTTNNNN: type TT, entry NNNN in name order).
#pragma warning disable 1591

namespace _Microsoft.Android.Resource.Designer
{
    public partial class ResourceConstant
    {
        public partial class Color
        {
            public const int colorBright = 0x7f010000;
        }

        public partial class Drawable
        {
            public const int airhumidity = 0x7f020000;
            public const int airpressure = 0x7f020001;
            public const int airtemperature = 0x7f020002;
            public const int batteryvoltage = 0x7f020003;
            public const int chamomile = 0x7f020004;
            public const int chamomile2 = 0x7f020005;
            public const int chamomile3 = 0x7f020006;
            public const int chemicalsubstranceconcentrationph = 0x7f020007;
            public const int corn = 0x7f020008;
            public const int corn2 = 0x7f020009;
            public const int dewpoint = 0x7f02000a;
            public const int earthhumidity = 0x7f02000b;
            public const int earthtemperature = 0x7f02000c;
            public const int evapotranspiration = 0x7f02000d;
            public const int grain = 0x7f02000e;
            public const int grain2 = 0x7f02000f;
            public const int grape = 0x7f020010;
            public const int grape2 = 0x7f020011;
            public const int grape3 = 0x7f020012;
            public const int grass = 0x7f020013;
            public const int heatindextemperature = 0x7f020014;
            public const int hydrostaticlevel = 0x7f020015;
            public const int icon = 0x7f020016;
            public const int leafwetness = 0x7f020017;
            public const int lightness = 0x7f020018;
            public const int marker_l_air = 0x7f020019;
            public const int marker_l_blank = 0x7f02001a;
            public const int marker_l_rain = 0x7f02001b;
            public const int marker_l_soil = 0x7f02001c;
            public const int marker_l_warning = 0x7f02001d;
            public const int marker_l_wind = 0x7f02001e;
            public const int marker_large = 0x7f02001f;
            public const int marker_m = 0x7f020020;
            public const int marker_m_air = 0x7f020021;
            public const int marker_m_blank = 0x7f020022;
            public const int marker_m_gray = 0x7f020023;
            public const int marker_m_rain = 0x7f020024;
            public const int marker_m_soil = 0x7f020025;
            public const int marker_m_warning = 0x7f020026;
            public const int marker_m_wind = 0x7f020027;
            public const int marker_pin = 0x7f020028;
            public const int meteobot_animation = 0x7f020029;
            public const int meteobot_animation_1 = 0x7f02002a;
            public const int particulatematterconcentration2p5 = 0x7f02002b;
            public const int particulatemattersize = 0x7f02002c;
            public const int peppers = 0x7f02002d;
            public const int pin_l = 0x7f02002e;
            public const int precipitation = 0x7f02002f;
            public const int precipitationintensity = 0x7f020030;
            public const int precipitationprobability = 0x7f020031;
            public const int predictioncode = 0x7f020032;
            public const int pumpkin = 0x7f020033;
            public const int radianttemperature = 0x7f020034;
            public const int rapeseed = 0x7f020035;
            public const int rapeseed3 = 0x7f020036;
            public const int rice = 0x7f020037;
            public const int soilsalinity = 0x7f020038;
            public const int soilwatercontent = 0x7f020039;
            public const int solarenergy = 0x7f02003a;
            public const int solarpanelvoltage = 0x7f02003b;
            public const int solarradiation = 0x7f02003c;
            public const int sunflower = 0x7f02003d;
            public const int sunflower2 = 0x7f02003e;
            public const int sunflower3 = 0x7f02003f;
            public const int sunshineduration = 0x7f020040;
            public const int transparent = 0x7f020041;
            public const int tree = 0x7f020042;
            public const int unspecified = 0x7f020043;
            public const int w01 = 0x7f020044;
            public const int w02 = 0x7f020045;
            public const int w03 = 0x7f020046;
            public const int w04 = 0x7f020047;
            public const int w05 = 0x7f020048;
            public const int w06 = 0x7f020049;
            public const int w07 = 0x7f02004a;
            public const int w08 = 0x7f02004b;
            public const int w09 = 0x7f02004c;
            public const int w10 = 0x7f02004d;
            public const int w11 = 0x7f02004e;
            public const int w12 = 0x7f02004f;
            public const int watertemperature = 0x7f020050;
            public const int weathercondition = 0x7f020051;
            public const int wetbulb = 0x7f020052;
            public const int wetbulbdepression = 0x7f020053;
            public const int widget_background_gradient_mono_flip = 0x7f020054;
            public const int widget_background_round = 0x7f020055;
            public const int widget_background_sharp = 0x7f020056;
            public const int widget_background_trans_0 = 0x7f020057;
            public const int widget_background_trans_1 = 0x7f020058;
            public const int widget_background_trans_2 = 0x7f020059;
            public const int widget_background_trans_3 = 0x7f02005a;
            public const int widget_background_trans_4 = 0x7f02005b;
            public const int widget_background_trans_5 = 0x7f02005c;
            public const int widget_background_trans_6 = 0x7f02005d;
            public const int widget_background_trans_7 = 0x7f02005e;
            public const int widget_background_trans_8 = 0x7f02005f;
            public const int widget_background_trans_9 = 0x7f020060;
            public const int widget_header_top_left_round = 0x7f020061;
            public const int widget_header_top_left_sharp = 0x7f020062;
            public const int widget_header_top_right_round = 0x7f020063;
            public const int widget_header_top_right_sharp = 0x7f020064;
            public const int widget_pager_dot_regular = 0x7f020065;
            public const int widget_pager_dot_selected = 0x7f020066;
            public const int winddirection = 0x7f020067;
            public const int windspeed = 0x7f020068;
        }

        public partial class Id
        {
            public const int appwidget_background_gradient_mono = 0x7f030000;
            public const int appwidget_background_solid = 0x7f030001;
            public const int appwidget_background_wallpaper = 0x7f030002;
            public const int appwidget_button_back = 0x7f030003;
            public const int appwidget_button_next = 0x7f030004;
            public const int appwidget_corner_top_left = 0x7f030005;
            public const int appwidget_corner_top_right = 0x7f030006;
            public const int appwidget_forecast_date = 0x7f030007;
            public const int appwidget_forecast_image = 0x7f030008;
            public const int appwidget_forecast_rain_unit = 0x7f030009;
            public const int appwidget_forecast_rain_value = 0x7f03000a;
            public const int appwidget_forecast_temp_max_unit = 0x7f03000b;
            public const int appwidget_forecast_temp_max_value = 0x7f03000c;
            public const int appwidget_forecast_temp_min_unit = 0x7f03000d;
            public const int appwidget_forecast_temp_min_value = 0x7f03000e;
            public const int appwidget_forecast_time = 0x7f03000f;
            public const int appwidget_forecast_wind_unit = 0x7f030010;
            public const int appwidget_forecast_wind_value = 0x7f030011;
            public const int appwidget_group_header = 0x7f030012;
            public const int appwidget_item = 0x7f030013;
            public const int appwidget_label_background = 0x7f030014;
            public const int appwidget_label_scaling = 0x7f030015;
            public const int appwidget_label_transparency = 0x7f030016;
            public const int appwidget_list = 0x7f030017;
            public const int appwidget_listitem_image = 0x7f030018;
            public const int appwidget_listitem_switch = 0x7f030019;
            public const int appwidget_listitem_text = 0x7f03001a;
            public const int appwidget_location_name = 0x7f03001b;
            public const int appwidget_location_time_complex = 0x7f03001c;
            public const int appwidget_location_time_loading = 0x7f03001d;
            public const int appwidget_location_time_main = 0x7f03001e;
            public const int appwidget_location_time_simple = 0x7f03001f;
            public const int appwidget_location_time_simple_placeholder = 0x7f030020;
            public const int appwidget_location_time_sub = 0x7f030021;
            public const int appwidget_message = 0x7f030022;
            public const int appwidget_message_container = 0x7f030023;
            public const int appwidget_pager = 0x7f030024;
            public const int appwidget_pager_1 = 0x7f030025;
            public const int appwidget_pager_2 = 0x7f030026;
            public const int appwidget_pager_3 = 0x7f030027;
            public const int appwidget_pager_4 = 0x7f030028;
            public const int appwidget_pager_5 = 0x7f030029;
            public const int appwidget_pager_6 = 0x7f03002a;
            public const int appwidget_pager_7 = 0x7f03002b;
            public const int appwidget_pager_down = 0x7f03002c;
            public const int appwidget_pager_down_fill = 0x7f03002d;
            public const int appwidget_pager_filler = 0x7f03002e;
            public const int appwidget_pager_up = 0x7f03002f;
            public const int appwidget_preview_container = 0x7f030030;
            public const int appwidget_progress = 0x7f030031;
            public const int appwidget_prompt = 0x7f030032;
            public const int appwidget_search = 0x7f030033;
            public const int appwidget_slider_transparency = 0x7f030034;
            public const int appwidget_spinner_background = 0x7f030035;
            public const int appwidget_spinner_scaling = 0x7f030036;
            public const int appwidget_viewpager = 0x7f030037;
            public const int button_refresh = 0x7f030038;
            public const int errorMessage = 0x7f030039;
            public const int forecast_row_1 = 0x7f03003a;
            public const int forecast_row_2 = 0x7f03003b;
            public const int forecast_row_3 = 0x7f03003c;
            public const int forecast_row_4 = 0x7f03003d;
            public const int forecast_row_5 = 0x7f03003e;
            public const int imgLoadingAnimation = 0x7f03003f;
            public const int loadingMessage = 0x7f030040;
            public const int lsensorImage = 0x7f030041;
            public const int lsensorSymbol = 0x7f030042;
            public const int lsensorUnit = 0x7f030043;
            public const int lsensorValue = 0x7f030044;
            public const int meteobot_animation = 0x7f030045;
            public const int sensor_1_frame = 0x7f030046;
            public const int sensor_2_frame = 0x7f030047;
            public const int sensor_3_frame = 0x7f030048;
            public const int sensor_row = 0x7f030049;
            public const int sensor_row_placeholder = 0x7f03004a;
            public const int snackbar_text = 0x7f03004b;
            public const int txtErrorMessage = 0x7f03004c;
            public const int txtLoadingMessage = 0x7f03004d;
            public const int widget_collection_07 = 0x7f03004e;
            public const int widget_collection_08 = 0x7f03004f;
            public const int widget_collection_09 = 0x7f030050;
            public const int widget_collection_10 = 0x7f030051;
            public const int widget_collection_11 = 0x7f030052;
            public const int widget_collection_12 = 0x7f030053;
            public const int widget_collection_empty = 0x7f030054;
            public const int widget_refresh_indicator = 0x7f030055;
        }

        public partial class Layout
        {
            public const int activity_splash = 0x7f040000;
            public const int flipper_07 = 0x7f040001;
            public const int flipper_08 = 0x7f040002;
            public const int flipper_09 = 0x7f040003;
            public const int flipper_10 = 0x7f040004;
            public const int flipper_11 = 0x7f040005;
            public const int flipper_12 = 0x7f040006;
            public const int forecast_row_l = 0x7f040007;
            public const int forecast_row_m = 0x7f040008;
            public const int forecast_row_s = 0x7f040009;
            public const int forecast_row_xl = 0x7f04000a;
            public const int map_device_large = 0x7f04000b;
            public const int map_device_small = 0x7f04000c;
            public const int map_marker_large = 0x7f04000d;
            public const int map_marker_medium = 0x7f04000e;
            public const int map_marker_pin = 0x7f04000f;
            public const int map_symbol_selected = 0x7f040010;
            public const int sensor_layout_l = 0x7f040011;
            public const int sensor_layout_m = 0x7f040012;
            public const int sensor_layout_s = 0x7f040013;
            public const int sensor_layout_xl = 0x7f040014;
            public const int splash = 0x7f040015;
            public const int widget_current_configure_devices_listitem = 0x7f040016;
            public const int widget_current_configure_groupitem = 0x7f040017;
            public const int widget_current_configure_selection = 0x7f040018;
            public const int widget_current_configure_sensors_listitem = 0x7f040019;
            public const int widget_current_configure_style = 0x7f04001a;
            public const int widget_current_configure_wizard = 0x7f04001b;
            public const int widget_current_empty = 0x7f04001c;
            public const int widget_current_flipper = 0x7f04001d;
            public const int widget_current_layout_v4 = 0x7f04001e;
        }

        public partial class Mipmap
        {
            public const int icon_app = 0x7f050000;
        }

        public partial class String
        {
            public const int app_name = 0x7f060000;
        }

        public partial class Style
        {
            public const int MeteobotTheme = 0x7f070000;
            public const int Theme_Splash = 0x7f070001;
            public const int WidgetTheme = 0x7f070002;
        }

        public partial class Xml
        {
            public const int widget_current_info = 0x7f080000;
        }
    }

    /// <summary>The designer class as libraries name it.</summary>
    public partial class Resource : ResourceConstant
    {
    }
}

namespace DalveTra.MeteoStation.Mobile.Droid
{
    /// <summary>The app's designer class.</summary>
    public partial class Resource : _Microsoft.Android.Resource.Designer.ResourceConstant
    {
    }
}
#pragma warning restore 1591
