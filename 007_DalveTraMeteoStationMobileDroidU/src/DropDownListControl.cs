/*
 * Shows a DropDownList element as a native drop-down Spinner and keeps the selection in step in
 * both directions. The element's items are copied into a DropDownArrayAdapter. A user pick raises
 * ItemSelected, which maps the position back to an item and routes it through SetSelectedItem;
 * that method matches by Value and writes the item to the element's SelectedItem. The background
 * is built in code as a rounded border, plus a drawn chevron once the view has a positive size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using DalveTra.MeteoStation.Mobile.Droid.Extensions;
using Xamarin.Forms.Platform.Android;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class DropDownListControl : Spinner
    {
        LayerDrawable _drawable;
        GradientDrawable _background;
        ShapeDrawable _arrow;

        /// <summary>
        /// Created in Initialize, which the constructor runs before anything assigns ItemsSource,
        /// because the ItemsSource setter clears and fills this adapter.
        /// </summary>
        DropDownArrayAdapter adapter;
        private IEnumerable<Mobile.UI.DropDownListItem> items;
        private Mobile.UI.DropDownList dropDownList;
        public IEnumerable<Mobile.UI.DropDownListItem> ItemsSource {
            get { return items; }
            set
            {
                if (items != value)
                {
                    items = value;
                    adapter.Clear();
                    // The source is copied into a list, so any enumerable can be bound. Assigning
                    // the same instance again is skipped, so changes made inside that collection
                    // are not picked up.
                    if (items != null)
                        adapter.AddAll(items.ToList());
                }
            }
        }

        public Mobile.UI.DropDownListItem SelectedObject {
            get
            {
                // While nothing is selected, SelectedItemPosition is -1, and ElementAtOrDefault
                // returns null for it.
                return GetItemAtPositionHelper(SelectedItemPosition);
            }
            set { 
                SetSelectedItem(value?.Value);
            }
        }

        public string SelectedValue
        {
            get
            {
                return GetItemAtPositionHelper(SelectedItemPosition)?.Value;
            }
            set
            {
                SetSelectedItem(value);
            }
        } 

        /// <summary>
        /// Finds items by Value, comparing each one in order. If several items match, each match
        /// calls SetSelection, so the last match wins. If nothing matches, the selection and the
        /// element stay unchanged. A null value matches items whose Value is null.
        /// </summary>
        void SetSelectedItem(string value)
        {
            if (items != null)
            {
                var i = 0;
                foreach (var item in items)
                {
                    if (value == item.Value)
                    {
                        SetSelection(i);
                        if (dropDownList != null)
                        {
                            // This pushes the match back to the element, so a pick made on the
                            // control reaches the model.
                            dropDownList.SelectedItem = item;
                        }
                    }
                    i++;
                }
            }
        }

        

        void Initialize(Context context, Mobile.UI.DropDownList dropDownList)
        {
            ItemSelected += OnBindableSpinnerItemSelected;

            // A blank FontFamily leaves the typeface null, so the adapter keeps the layout's
            // default.
            var typeface = string.IsNullOrWhiteSpace(dropDownList.FontFamily) ? null : ETypeface.CreateFromAsset(Context, dropDownList.FontFamily);
            var size = dropDownList.FontSize;

            adapter = new DropDownArrayAdapter(context, Android.Resource.Layout.SimpleSpinnerItem) { Typeface = typeface, FontSize = (float)size, ListColor = dropDownList.ItemColor.ToAndroid() };
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);

            Adapter = adapter;
        }

        public DropDownListControl(Context context, Mobile.UI.DropDownList dropDownList) : base(context, SpinnerMode.Dropdown)
        {
            Initialize(context, dropDownList);

            // The element is stored before any selection is applied, so SetSelectedItem can write
            // back to it. An explicit SelectedItem takes priority over SelectedValue.
            this.dropDownList = dropDownList;
            this.ItemsSource = dropDownList?.ItemsSource;
            if (dropDownList?.SelectedItem != null)
            {
                this.SelectedObject = dropDownList?.SelectedItem;
            }
            else if (dropDownList?.SelectedValue != null)
            {
                this.SelectedValue = dropDownList?.SelectedValue;
            }
        }

        void OnBindableSpinnerItemSelected(object sender, ItemSelectedEventArgs args)
        {
            // The picked position is turned into an item and sent through the SelectedObject
            // setter, which finds it again by Value and updates the element.
            SelectedObject = GetItemAtPositionHelper(args.Position);
        }

        Mobile.UI.DropDownListItem GetItemAtPositionHelper(int position)
        {
            return items?.ElementAtOrDefault(position); 
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            if (oldw != w || oldh != h)
            {
                // The style is rebuilt only when the size really changes to positive dimensions,
                // because the arrow's geometry depends on the width and height.
                if (w > 0 && h > 0)
                {
                    ApplyStyle(dropDownList, w, h);
                }
            }
        }

        internal void ApplyStyle(Mobile.UI.DropDownList element, int? width = null, int? height = null)
        {
            _background = new Android.Graphics.Drawables.GradientDrawable();
            // The border has no fill color set, so only the stroke and the rounded corners are
            // drawn.
            _background.SetStroke(element.BorderWidth, element.BorderColor.ToAndroid());
            _background.SetCornerRadius(element.BorderRadius * Platform.Setup.DisplayDensity);

            if (width != null && height != null)
            {
                //For anyone who happens to read this code, I don't recommend writing 
                //your own rendering code like this, but this seemed like 
                //the best balance between pixel perfect ridiculousness and 
                //complete customization of the Picker on Android in case that's 
                //something that is your jam.
                int iHeight = (int)height;
                int iWidth = (int)width;

                // For a height of 40 and a width of 200, the arrow box is 22 by 10 (a quarter of
                // the height, times 2.2). The path is a V running from (0,0) to (11,10) to (22,0).
                // Its insets are 167 left, 15 top, 11 right and 15 bottom, which centers it
                // vertically 11 px from the right edge.
                var translatedY = (int)Math.Ceiling((float)iHeight / 2);
                var arrowHeight = (int)Math.Floor((float)iHeight / 4);
                var arrowWidth = (int)Math.Ceiling((float)arrowHeight * 2.2f);
                var arrowDrawableY = (int)Math.Floor((float)arrowHeight / 2);
                var arrowDrawableWitdhRightMargin = (int)Math.Floor((float)arrowWidth / 2);

                var arrowPath = new Path();

                arrowPath.LineTo(arrowWidth / 2f, arrowHeight);
                arrowPath.LineTo(arrowWidth, 0);

                _arrow =
                    new ShapeDrawable(new Android.Graphics.Drawables.Shapes.PathShape(arrowPath, arrowWidth, arrowHeight));
                // The arrow color comes from the stored dropDownList field, not from the element
                // parameter.
                _arrow.Paint.Color = dropDownList.TextColor.ToAndroid();
                _arrow.Paint.SetStyle(Paint.Style.Stroke);
                // At densities above 1 the stroke is 0.8 of the density; for example, density 3
                // gives 2.4 px.
                _arrow.Paint.StrokeWidth = Platform.Setup.DisplayDensity * (Platform.Setup.DisplayDensity > 1 ? .8f : 1.0f);

                _drawable = new LayerDrawable(new Drawable[] { _background, _arrow });
                _drawable.SetLayerInset(1, iWidth - arrowWidth - arrowDrawableWitdhRightMargin, translatedY - arrowDrawableY, arrowDrawableWitdhRightMargin, iHeight - (translatedY - arrowDrawableY) - arrowHeight);
            }
            else
            {
                // With no size known, only the border layer is used.
                _drawable = new LayerDrawable(new Drawable[] { _background });
            }

            this.SetBackground(_drawable);
        }

        #region IDisposable Support
        private bool disposedValue = false;

        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    ItemSelected -= OnBindableSpinnerItemSelected;
                    // Clearing the element reference stops SetSelectedItem from writing to the
                    // element after disposal.
                    dropDownList = null;
                }
                disposedValue = true;
            }

            base.Dispose(disposing);
        }
        #endregion
    }
}
