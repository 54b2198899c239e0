/*
 * Native Android spinner behind a DropDownList element. It fills a DropDownArrayAdapter from the
 * element's ItemsSource, maps selections between spinner positions and items by each item's Value,
 * and writes a user's choice back to the element's SelectedItem. Its background is a rounded,
 * bordered GradientDrawable, with a stroked down-arrow layered near the right edge once the view
 * has a size. Initialize must create the adapter before ItemsSource is assigned, and the
 * constructor keeps that order.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Widget;
using DalveTra.MeteoStation.Mobile.UI;
using DalveTra.MeteoStation.Mobile.Droid.Platform;
using System;
using System.Collections.Generic;
using System.Linq;
using DalveTra.MeteoStation.Mobile.Models;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using AndroidColor = Android.Graphics.Color;



namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class DropDownListControl : Spinner
    {
        /// <summary>
        /// Background layers, rebuilt on each ApplyStyle call: the border alone, or the border plus
        /// the arrow once sized.
        /// </summary>
        private LayerDrawable _drawable;
        private GradientDrawable _background;
        private ShapeDrawable _arrow;


        private DropDownArrayAdapter adapter;
        private IEnumerable<DropDownListItem> items;
        /// <summary>
        /// The Forms element; user selections are pushed to it, and it is cleared on dispose.
        /// </summary>
        private DropDownList dropDownList;

        public IEnumerable<DropDownListItem> ItemsSource
        {
            get { return items; }
            set
            {
                // This is a reference comparison, so reassigning the same collection does not
                // refresh the adapter even if its contents changed.
                if (items == value)
                    return;

                items = value;

                adapter.Clear();
                // The source is copied into a list, so any enumerable can be bound; a null source
                // leaves the adapter empty.
                if (items != null)
                    adapter.AddAll(items.ToList());
            }
        }

        public DropDownListItem SelectedObject
        {
            get
            {
                // With no selection the position is -1, which ElementAtOrDefault turns into null.
                return GetItemAtPositionHelper(this.SelectedItemPosition);
            }
            set
            {
                // Items are matched by Value, not by reference, so a null object selects an item
                // whose Value is null, if one exists.
                SetSelectedItem(value?.Value);
            }
        }

        public string SelectedValue
        {
            get
            {
                return GetItemAtPositionHelper(this.SelectedItemPosition)?.Value;
            }
            set
            {
                SetSelectedItem(value);
            }
        }

        /// <summary>
        /// Scans the whole list. When several items share the value, each is selected in turn and
        /// the last match wins; a value with no match leaves the selection unchanged.
        /// </summary>
        private void SetSelectedItem(string value)
        {
            if (items != null)
            {
                var i = 0;
                foreach (var item in items)
                {
                    if (value == item.Value)
                    {
                        this.SetSelection(i);
                        if (dropDownList != null)
                        {
                            dropDownList.SelectedItem = item;
                        }
                    }
                    i++;
                }
            }
        }

        private void Initialize(Context context, DropDownList dropDownList)
        {
            // Removed again in Dispose.
            base.ItemSelected += OnBindableSpinnerItemSelected;

            // A blank FontFamily leaves the typeface null, so rows keep the layout's own font.
            var typeface = string.IsNullOrWhiteSpace(dropDownList.FontFamily) ? null : DalveTra.MeteoStation.Mobile.Droid.Extensions.ETypeface.CreateFromAsset(context, dropDownList.FontFamily);
            double fontSize = dropDownList.FontSize;

            // FontSize always receives a value here, so every row's text size is overwritten with
            // the element's size.
            adapter = new DropDownArrayAdapter(context, Android.Resource.Layout.SimpleSpinnerItem)
            {
                Typeface = typeface,
                FontSize = (float)fontSize,
                ListColor = dropDownList.ItemColor.ToAndroid()
            };
            // The closed spinner uses the simple item layout and the open list uses the dropdown
            // item layout, both TextViews as the adapter requires.
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            base.Adapter = adapter;
        }

        public DropDownListControl(Context context, DropDownList dropDownList) : base(context, SpinnerMode.Dropdown)
        {
            Initialize(context, dropDownList);

            // Stored after Initialize, which reads the element from its parameter instead.
            this.dropDownList = dropDownList;

            // A source that is not an enumerable of DropDownListItem gives null and an empty
            // adapter.
            this.ItemsSource = dropDownList?.ItemsSource as IEnumerable<DropDownListItem>;

            // SelectedItem takes precedence; a SelectedValue of another type is matched by its
            // ToString text.
            if (dropDownList?.SelectedItem != null)
            {
                this.SelectedObject = dropDownList?.SelectedItem;
            }
            else if (dropDownList?.SelectedValue != null)
            {
                this.SelectedValue = dropDownList?.SelectedValue?.ToString();
            }
        }

        private void OnBindableSpinnerItemSelected(object sender, AdapterView.ItemSelectedEventArgs args)
        {
            // The setter looks the item up again by Value and pushes it to
            // dropDownList.SelectedItem.
            this.SelectedObject = GetItemAtPositionHelper(args.Position);
        }

        private DropDownListItem GetItemAtPositionHelper(int position)
        {
            // Enumerates items up to the position on each call; an out-of-range or negative
            // position gives null.
            return items?.ElementAtOrDefault(position);
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            // Only a real change to a non-zero size rebuilds the style, so the first layout with a
            // size adds the arrow.
            if (oldw != w || oldh != h)
            {
                if (w > 0 && h > 0)
                {
                    ApplyStyle(dropDownList, w, h);
                }
            }
        }

        /// <summary>
        /// Without both width and height only the bordered background is set; otherwise a stroked V
        /// arrow sized from the height is layered on top.
        /// </summary>
        internal void ApplyStyle(DropDownList element, int? width = null, int? height = null)
        {
            _background = new GradientDrawable();
            _background.SetStroke((int)element.BorderWidth, element.BorderColor.ToAndroid());
            _background.SetCornerRadius((float)(element.BorderRadius * Setup.DisplayDensity));

            if (width.HasValue && height.HasValue)
            {
                int h = height ?? 0;
                int w = width ?? 0;
                // For h = 48: baseMargin 24, triangleHeight 12, triangleWidth ceil(26.4) = 27,
                // verticalRightMargin 6, horizontalRightMargin 13.
                int baseMargin = (int)Math.Ceiling(h / 2.0F);
                int triangleHeight = (int)Math.Floor(h / 4.0F);
                int triangleWidth = (int)Math.Ceiling(triangleHeight * 2.2F);
                int verticalRightMargin = (int)Math.Floor(triangleHeight / 2.0F);
                int horizontalRightMargin = (int)Math.Floor(triangleWidth / 2.0F);

                // The path runs from the top-left to the bottom centre to the top-right, an open V
                // that is drawn with stroke only.
                Path p = new Path();
                p.LineTo(triangleWidth / 2.0F, triangleHeight);
                p.LineTo(triangleWidth, 0);

                _arrow = new ShapeDrawable(new PathShape(p, triangleWidth, triangleHeight));
                _arrow.Paint.Color = dropDownList.TextColor.ToAndroid();
                _arrow.Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);
                _arrow.Paint.StrokeWidth = Setup.DisplayDensity * (Setup.DisplayDensity > 1 ? 0.8F : 1);//A bit subjective, but looks better

                _drawable = new LayerDrawable(new Drawable[] { _background, _arrow });
                // Insets are left, top, right and bottom for the arrow layer. With w = 300 and h =
                // 48 they are 260, 18, 13 and 18, a 27×12 box centred vertically.
                _drawable.SetLayerInset(1, w - triangleWidth - horizontalRightMargin, baseMargin - verticalRightMargin, horizontalRightMargin, h - (baseMargin - verticalRightMargin) - triangleHeight);
            }

            else
                _drawable = new LayerDrawable(new Drawable[] { _background });

            this.SetBackground(_drawable);
        }

        /// <summary>
        /// Unhooks the selection handler and drops the element reference once; the base Dispose
        /// runs on every call.
        /// </summary>
        private bool disposedValue = false;
        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    base.ItemSelected -= OnBindableSpinnerItemSelected;
                    dropDownList = null;
                }
                disposedValue = true;
            }
            base.Dispose(disposing);
        }

    }
}
