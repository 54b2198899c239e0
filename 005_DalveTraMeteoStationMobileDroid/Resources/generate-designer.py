#!/usr/bin/env python3
"""Writes part 005's Android resources (layouts with just the views the code looks up, blank
placeholder drawables, values, the widget's provider info) and the C# resource designer
(src/Resource.Designer.cs) with matching ids, numbered as aapt numbers them (0x7fTTNNNN).
The resource names the code uses are listed in resource-names.txt (Kind.name a line).
Run from anywhere: python3 005_DalveTraMeteoStationMobileDroid/Resources/generate-designer.py"""
import os, struct, zlib
here = os.path.dirname(os.path.abspath(__file__))
root = os.path.dirname(here)
kinds = {}
for line in open(os.path.join(here, 'resource-names.txt')):
    line = line.strip()
    if line:
        k, n = line.split('.', 1)
        kinds.setdefault(k, set()).add(n)
TV, IV, FL, LL = 'TextView', 'ImageView', 'FrameLayout', 'LinearLayout'
layouts = {
 'splash': [(TV, 'loadingMessage'), (TV, 'errorMessage'), (IV, 'meteobot_animation')],
 'activity_splash': [(TV, 'txtLoadingMessage'), (TV, 'txtErrorMessage'), (IV, 'imgLoadingAnimation')],
 # the item (what a tap on the row opens) holds the header, the sensors, the forecasts and the pager; the background lies under it
 'widget_current_layout_v4': [(IV, 'appwidget_background_solid'), (IV, 'appwidget_background_wallpaper'),
     (IV, 'appwidget_background_gradient_mono'), (IV, 'appwidget_corner_top_left'), (IV, 'appwidget_corner_top_right'),
     (LL, 'appwidget_item', [(TV, 'appwidget_location_name'), (TV, 'appwidget_location_time_simple'), (TV, 'appwidget_location_time_simple_placeholder'),
     (LL, 'appwidget_location_time_complex', [(TV, 'appwidget_location_time_main'), (TV, 'appwidget_location_time_sub')]),
     (TV, 'appwidget_location_time_loading'), (LL, 'sensor_row', [(FL, 'sensor_1_frame'), (FL, 'sensor_2_frame'), (FL, 'sensor_3_frame')]),
     (LL, 'sensor_row_placeholder')]
     + [(FL, 'forecast_row_%d' % i) for i in range(1, 6)]
     + [(LL, 'appwidget_pager', [(IV, 'appwidget_pager_%d' % i) for i in range(1, 8)] + [(IV, 'appwidget_pager_up'), (IV, 'appwidget_pager_down')])])],
 'sensor_layout_s': [(IV, 'lsensorImage'), (IV, 'lsensorSymbol'), (TV, 'lsensorValue'), (TV, 'lsensorUnit')],
 'forecast_row_s': [(TV, 'appwidget_forecast_date'), (TV, 'appwidget_forecast_time'), (IV, 'appwidget_forecast_image'),
     (TV, 'appwidget_forecast_temp_max_value'), (TV, 'appwidget_forecast_temp_max_unit'), (TV, 'appwidget_forecast_temp_min_value'),
     (TV, 'appwidget_forecast_temp_min_unit'), (TV, 'appwidget_forecast_rain_value'), (TV, 'appwidget_forecast_rain_unit'),
     (TV, 'appwidget_forecast_wind_value'), (TV, 'appwidget_forecast_wind_unit')],
 'widget_current_empty': [(LL, 'appwidget_message_container', [(TV, 'appwidget_message')]), (IV, 'button_refresh'), (IV, 'widget_refresh_indicator')],
 'widget_current_flipper': [(LL, 'appwidget_message_container', [(TV, 'appwidget_message')]), (IV, 'button_refresh'),
     (IV, 'widget_refresh_indicator'), (FL, 'appwidget_pager_filler'), (IV, 'appwidget_pager_down_fill'),
     (LL, 'appwidget_pager', [(IV, 'appwidget_pager_up'), (IV, 'appwidget_pager_down')]), (TV, 'widget_collection_empty')],
 'widget_current_configure_wizard': [('DalveTra.MeteoStation.Mobile.Droid.CurrentStepViewPager', 'appwidget_viewpager'), ('ProgressBar', 'appwidget_progress')],
 'widget_current_configure_selection': [(TV, 'appwidget_prompt'), ('androidx.appcompat.widget.SearchView', 'appwidget_search'),
     ('ListView', 'appwidget_list'), ('Button', 'appwidget_button_back'), ('Button', 'appwidget_button_next')],
 'widget_current_configure_style': [(TV, 'appwidget_prompt'), (TV, 'appwidget_label_transparency'), ('SeekBar', 'appwidget_slider_transparency'),
     (TV, 'appwidget_label_background'), ('androidx.appcompat.widget.AppCompatSpinner', 'appwidget_spinner_background'),
     (TV, 'appwidget_label_scaling'), ('androidx.appcompat.widget.AppCompatSpinner', 'appwidget_spinner_scaling'),
     (FL, 'appwidget_preview_container'), ('Button', 'appwidget_button_back'), ('Button', 'appwidget_button_next')],
 'widget_current_configure_devices_listitem': [(IV, 'appwidget_listitem_image'), (TV, 'appwidget_listitem_text'), ('Switch', 'appwidget_listitem_switch')],
 'widget_current_configure_sensors_listitem': [(IV, 'appwidget_listitem_image'), (TV, 'appwidget_listitem_text'), ('Switch', 'appwidget_listitem_switch')],
}
for s in ['m', 'l', 'xl']:
    layouts['sensor_layout_' + s] = layouts['sensor_layout_s']
    layouts['forecast_row_' + s] = layouts['forecast_row_s']
for n in range(7, 13):
    layouts['flipper_%02d' % n] = layouts['widget_current_flipper'] + [('AdapterViewFlipper', 'widget_collection_%02d' % n)]
# the collection layout that CurrentCollectionBuilder builds (its first collection view)
layouts['widget_current_flipper'] = layouts['flipper_07']
# single-view layouts: the root is the view
single = {'widget_current_configure_groupitem': (TV, 'appwidget_group_header')}
for m in ['map_marker_medium', 'map_device_small', 'map_marker_large', 'map_device_large', 'map_marker_pin', 'map_symbol_selected']:
    single[m] = ('androidx.appcompat.widget.AppCompatTextView', None)
missing = kinds['Layout'] - set(layouts) - set(single)
assert not missing, missing
android_ns = 'http://schemas.android.com/apk/res/android'
os.makedirs(os.path.join(here, 'layout'), exist_ok=True)
for name in sorted(set(layouts) | set(single)):
    head = '<?xml version="1.0" encoding="utf-8"?>\n<!-- %s: just the views the code looks up -->\n' % name
    if name in single:
        tag, i = single[name]
        idattr = '\n    android:id="@+id/%s"' % i if i else ''
        xml = head + '<%s xmlns:android="%s"%s\n    android:layout_width="wrap_content"\n    android:layout_height="wrap_content" />\n' % (tag, android_ns, idattr)
    else:
        def element(entry, indent):
            tag, i = entry[0], entry[1]
            pad = ' ' * indent
            extra = ''
            if i == 'meteobot_animation':
                extra = '\n%s    android:src="@drawable/meteobot_animation"' % pad
            if i == 'appwidget_slider_transparency':
                extra = '\n%s    android:max="100"' % pad
            # shown by the code when needed (the back step, the busy bar while saving, the pager of several pages)
            if i in ('appwidget_button_back', 'appwidget_progress', 'appwidget_pager', 'appwidget_pager_down_fill'):
                extra = '\n%s    android:visibility="gone"' % pad
            open_ = '%s<%s\n%s    android:id="@+id/%s"\n%s    android:layout_width="wrap_content"\n%s    android:layout_height="wrap_content"%s' % (pad, tag, pad, i, pad, pad, extra)
            if len(entry) < 3:
                return open_ + ' />'
            inner = '\n'.join(element(c, indent + 4) for c in entry[2])
            return '%s>\n%s\n%s</%s>' % (open_, inner, pad, tag)
        lines = [element(e, 4) for e in layouts[name]]
        xml = head + '<LinearLayout xmlns:android="%s"\n    android:layout_width="match_parent"\n    android:layout_height="match_parent"\n    android:orientation="vertical">\n%s\n</LinearLayout>\n' % (android_ns, '\n'.join(lines))
    open(os.path.join(here, 'layout', name + '.xml'), 'w').write(xml)

def png():
    def chunk(t, d):
        return struct.pack('>I', len(d)) + t + d + struct.pack('>I', zlib.crc32(t + d) & 0xffffffff)
    return (b'\x89PNG\r\n\x1a\n' + chunk(b'IHDR', struct.pack('>IIBBBBB', 1, 1, 8, 6, 0, 0, 0))
            + chunk(b'IDAT', zlib.compress(b'\x00\x00\x00\x00\x00')) + chunk(b'IEND', b''))
# The icons that are looked up by key (Resources.GetIdentifier): a sensor's image is its measure
# type's key (MeasureModel.GetImageKey with the type's default trait, lowercased), for each type the
# widget and its sensor list offer (MeasureTypeOrder.LatestDefault); a forecast's is the key of its
# prediction code (w01-w12, the weather codes the server's forecasts give), and the preview's forecast shows w01.
sensor_icons = ['precipitation', 'windspeed', 'airtemperature', 'radianttemperature', 'heatindextemperature', 'dewpoint',
    'wetbulb', 'wetbulbdepression', 'earthhumidity', 'earthtemperature', 'soilsalinity', 'soilwatercontent', 'leafwetness',
    'hydrostaticlevel', 'watertemperature', 'solarradiation', 'solarenergy', 'sunshineduration', 'evapotranspiration',
    'airhumidity', 'airpressure', 'winddirection', 'chemicalsubstranceconcentrationph', 'particulatematterconcentration2p5',
    'particulatemattersize', 'batteryvoltage', 'solarpanelvoltage', 'lightness', 'precipitationintensity',
    'precipitationprobability', 'weathercondition', 'unspecified']
forecast_icons = ['predictioncode'] + ['w%02d' % code for code in range(1, 13)]
drawables = sorted(kinds['Drawable'] | {'meteobot_animation_1'} | set(sensor_icons) | set(forecast_icons))
os.makedirs(os.path.join(here, 'drawable'), exist_ok=True)
for d in drawables:
    open(os.path.join(here, 'drawable', d + '.png'), 'wb').write(png())
open(os.path.join(here, 'drawable', 'meteobot_animation.xml'), 'w').write(
    '<?xml version="1.0" encoding="utf-8"?>\n<!-- the splash animation (a placeholder frame) -->\n'
    '<animation-list xmlns:android="%s" android:oneshot="false">\n'
    '    <item android:drawable="@drawable/meteobot_animation_1" android:duration="100" />\n</animation-list>\n' % android_ns)
os.makedirs(os.path.join(here, 'mipmap'), exist_ok=True)
open(os.path.join(here, 'mipmap', 'icon_app.png'), 'wb').write(png())
os.makedirs(os.path.join(here, 'values'), exist_ok=True)
open(os.path.join(here, 'values', 'strings.xml'), 'w').write(
    '<?xml version="1.0" encoding="utf-8"?>\n<resources>\n    <string name="app_name">Meteobot</string>\n</resources>\n')
open(os.path.join(here, 'values', 'colors.xml'), 'w').write(
    '<?xml version="1.0" encoding="utf-8"?>\n<resources>\n    <color name="colorBright">#FFFFFFFF</color>\n</resources>\n')
open(os.path.join(here, 'values', 'styles.xml'), 'w').write(
    '<?xml version="1.0" encoding="utf-8"?>\n<resources>\n    <style name="MeteobotTheme" />\n    <style name="Theme.Splash" />\n    <style name="WidgetTheme" />\n</resources>\n')
os.makedirs(os.path.join(here, 'xml'), exist_ok=True)
open(os.path.join(here, 'xml', 'widget_current_info.xml'), 'w').write(
    '<?xml version="1.0" encoding="utf-8"?>\n<appwidget-provider xmlns:android="%s"\n    android:minWidth="250dp"\n'
    '    android:minHeight="110dp"\n    android:updatePeriodMillis="1800000"\n    android:initialLayout="@layout/widget_current_empty"\n'
    '    android:configure="biz.dalvetra.meteobot.CurrentConfigurator"\n    android:resizeMode="horizontal|vertical"\n'
    '    android:widgetCategory="home_screen" />\n' % android_ns)

def ids_of(entries):
    for e in entries:
        yield e[1]
        if len(e) > 2:
            yield from ids_of(e[2])
ids = set(i for v in layouts.values() for i in ids_of(v)) | set(i for _, i in single.values() if i) | kinds['Id'] | {'snackbar_text'}
types = [('Color', {'colorBright'}), ('Drawable', set(drawables) | {'meteobot_animation'}), ('Id', ids), ('Layout', set(layouts) | set(single)),
         ('Mipmap', {'icon_app'}), ('String', {'app_name'}), ('Style', {'MeteobotTheme', 'Theme_Splash', 'WidgetTheme'}),
         ('Xml', {'widget_current_info'})]
out = ['// Resource designer of part 005 (the ids of its Resources folder), written by Resources/generate-designer.py;',
       '// numbered the way aapt numbers them (0x7fTTNNNN: type TT, entry NNNN in name order).',
       '#pragma warning disable 1591', '', 'namespace _Microsoft.Android.Resource.Designer', '{',
       '    public partial class ResourceConstant', '    {']
for t, (name, items) in enumerate(types, start=1):
    out += ['        public partial class %s' % name, '        {']
    out += ['            public const int %s = 0x7f%02x%04x;' % (i, t, n) for n, i in enumerate(sorted(items))]
    out += ['        }', '']
out.pop()
out += ['    }', '', '    /// <summary>The designer class as libraries name it.</summary>',
        '    public partial class Resource : ResourceConstant', '    {', '    }', '}', '',
        'namespace DalveTra.MeteoStation.Mobile.Droid', '{', '    /// <summary>The app\'s designer class.</summary>',
        '    public partial class Resource : _Microsoft.Android.Resource.Designer.ResourceConstant', '    {', '    }', '}',
        '#pragma warning restore 1591', '']
open(os.path.join(root, 'src', 'Resource.Designer.cs'), 'w').write('\n'.join(out))
