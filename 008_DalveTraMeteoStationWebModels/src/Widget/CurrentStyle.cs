/*
 * Widget style options, each of which may be null, with constants that give their defaults and
 * allowed ranges; Validate brings the instance into range in place and returns it.
 */
namespace DalveTra.MeteoStation.Web.Models.Widget
{
    public class CurrentStyle
    {
        #region Ctor

        public const bool DefaultOptimizeScale    = true;
        public const int DefaultTransparency      = 20;
        public const int MaximumTransparency      = 90;
        public const int MinimumTransparency      = 0;
        public const int MaximumWallpaper         = 19;
        public const int MinimumWallpaper         = 0;

        #endregion

        #region Properties

        public bool? OptimizeScale { get; set; }

        public int? Transparency { get; set; }

        /// <summary>
        /// 100 - Transparency
        /// </summary>
        public int? Opacity => 100 - this.Transparency;

        public int? Wallpaper { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Validates current instance application model representation
        /// </summary>
        /// <returns>A valid current instance</returns>
        public CurrentStyle Validate()
        {
            // An out-of-range wallpaper is cleared to null rather than clamped, e.g. 20 becomes
            // null while 19 stays.
            if (this.Wallpaper.HasValue
                && (this.Wallpaper < MinimumWallpaper || MaximumWallpaper < this.Wallpaper))
                this.Wallpaper = null;

            // Transparency becomes 20 when it is missing or outside 0 to 90, e.g. 95 becomes 20.
            // After Validate, Opacity is therefore never null and lies between 10 and 100.
            if (!this.Transparency.HasValue
                || this.Transparency < MinimumTransparency
                || this.Transparency > MaximumTransparency)
                this.Transparency = DefaultTransparency;

            // Returns the same instance so the call can be chained.
            return this;
        }

        #endregion
    }
}
