/*
 * Holds fixed lists of drawable resource ids grouped under Widget: twenty background pictures and
 * ten background levels. The fixed order of each list gives every id its index.
 */
namespace DalveTra.MeteoStation.Mobile.Droid
{
    public class ResourceCatalog
    {
        public class Widget
        {
            /// <summary>
            /// Each read builds a new array, so a caller can change or keep it without affecting
            /// later reads. Index 0 is chamomile and index 19 is tree.
            /// </summary>
            public static int[] Backgrounds
            {
                get
                {
                    return new int[]
                    {
                        Resource.Drawable.chamomile,
                        Resource.Drawable.chamomile2,
                        Resource.Drawable.chamomile3,
                        Resource.Drawable.corn,
                        Resource.Drawable.corn2,
                        Resource.Drawable.grain,
                        Resource.Drawable.grain2,
                        Resource.Drawable.grape,
                        Resource.Drawable.grape2,
                        Resource.Drawable.grape3,
                        Resource.Drawable.grass,
                        Resource.Drawable.peppers,
                        Resource.Drawable.pumpkin,
                        Resource.Drawable.rapeseed,
                        Resource.Drawable.rapeseed3,
                        Resource.Drawable.rice,
                        Resource.Drawable.sunflower,
                        Resource.Drawable.sunflower2,
                        Resource.Drawable.sunflower3,
                        Resource.Drawable.tree
                    };
                }
            }
            /// <summary>
            /// Index i maps to widget_background_trans_i, so level 0 gives trans_0 and level 9
            /// gives trans_9. With ten entries, valid indexes run from 0 to 9, and a higher one
            /// throws IndexOutOfRangeException.
            /// </summary>
            public static int[] WidgetBackgroundLevels
            {
                get
                {
                    return new int[]
                    {
                        Resource.Drawable.widget_background_trans_0,
                        Resource.Drawable.widget_background_trans_1,
                        Resource.Drawable.widget_background_trans_2,
                        Resource.Drawable.widget_background_trans_3,
                        Resource.Drawable.widget_background_trans_4,
                        Resource.Drawable.widget_background_trans_5,
                        Resource.Drawable.widget_background_trans_6,
                        Resource.Drawable.widget_background_trans_7,
                        Resource.Drawable.widget_background_trans_8,
                        Resource.Drawable.widget_background_trans_9
                    };
                }
            }
        }
    }
}
