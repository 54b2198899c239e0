/*
 * Connects a DropDownList element to a native DropDownListControl on Android. OnElementChanged
 * builds a fresh control for each new element, styles it, detaches from the old element and
 * subscribes to the new one's PropertyChanged. The handler then copies ItemsSource, SelectedItem
 * and SelectedValue from the element onto the control. Dispose detaches from the current element
 * once.
 */
using System;
using System.ComponentModel;
using Android.Content;
using DalveTra.MeteoStation.Mobile.UI;
using Xamarin.Forms.Platform.Android;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class DropDownListRenderer : ViewRenderer<DropDownList, DropDownListControl>
    {
        /// <summary>
        /// Control built for the current element; null until the first non-null element arrives,
        /// which is why the property handler checks it.
        /// </summary>
        private DropDownListControl list;

        public DropDownListRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<DropDownList> e)
        {
            base.OnElementChanged(e);

            // A native control is created for each new element, so a reused renderer never shows
            // or writes to the previous element's items and selection.
            if (e.NewElement != null)
            {
                list = new DropDownListControl(Context, e.NewElement);
                SetNativeControl(list);
                list.ApplyStyle(e.NewElement);
            }

            if (e.OldElement != null)
            {
                // Detaching the old element stops its later property changes from writing into the
                // control built for the new one.
                Release(e.OldElement);
            }

            if (e.NewElement != null)
            {
                e.NewElement.PropertyChanged += DropDownList_PropertyChanged;
            }
        }

        /// <summary>
        /// Each branch copies one bindable property from the sender to the native control, and
        /// other property names are ignored. Only element-to-control changes flow through here.
        /// </summary>
        private void DropDownList_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == DropDownList.ItemsSourceProperty.PropertyName && list != null)
            {
                var itemsSource = (sender as DropDownList).ItemsSource;
                this.list.ItemsSource = itemsSource;
            }

            if (e.PropertyName == DropDownList.SelectedItemProperty.PropertyName && list != null)
            {
                var selectedItem = (sender as DropDownList).SelectedItem;
                this.list.SelectedObject = selectedItem;
            }

            if (e.PropertyName == DropDownList.SelectedValueProperty.PropertyName && list != null)
            {
                var selectedValue = (sender as DropDownList).SelectedValue;
                this.list.SelectedValue = selectedValue;
            }
        }

        private void Release(Xamarin.Forms.Element element)
        {
            if (element != null)
            {
                element.PropertyChanged -= DropDownList_PropertyChanged;
            }
        }

        #region IDisposable Support

        /// <summary>
        /// Makes Release run at most once even if Dispose is called repeatedly; base.Dispose still
        /// runs on every call.
        /// </summary>
        private bool disposedValue;

        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Removes the PropertyChanged handler, so later element changes no longer call
                    // into this disposed renderer.
                    Release(Element);
                }

                disposedValue = true;
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
