/*
 * Bridges a DropDownList element to a DropDownListControl. A fresh control is built for each new
 * element and styled, first without a size. Later changes to ItemsSource, SelectedItem and
 * SelectedValue are forwarded from the element's PropertyChanged event to the control's matching
 * properties. The handler is detached from the old element when the element changes and from the
 * current element on disposal.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{

    public class DropDownListRenderer : Xamarin.Forms.Platform.Android.ViewRenderer<Mobile.UI.DropDownList, DropDownListControl>
    {
        /// <summary>
        /// This is the same instance as Control, kept with its concrete type so the property
        /// handler can reach it.
        /// </summary>
        DropDownListControl list;

        public DropDownListRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Mobile.UI.DropDownList> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                // A control is built for each new element, so a reused renderer never shows or
                // writes to the previous element; it is styled without a size here and restyled
                // when it gets one.
                list = new DropDownListControl(Context, e.NewElement);
                SetNativeControl(list);
                list.ApplyStyle(e.NewElement);
            }

            if (e.OldElement != null)
            {
                // The old element is released after the new control exists, so no change from the
                // old element reaches the new control.
                Release(e.OldElement);
            }

            if (e.NewElement != null)
            {
                e.NewElement.PropertyChanged += DropDownList_PropertyChanged;
            }
        }

        /// <summary>
        /// The three checks are independent; each one forwards a single property name to the
        /// control, and all of them skip when no control exists yet.
        /// </summary>
        private void DropDownList_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == Mobile.UI.DropDownList.ItemsSourceProperty.PropertyName)
            {
                if (list != null)
                {
                    var newSource = (sender as Mobile.UI.DropDownList).ItemsSource;
                    list.ItemsSource = newSource;
                }
            }
            if (e.PropertyName == Mobile.UI.DropDownList.SelectedItemProperty.PropertyName)
            {
                if (list != null)
                {
                    var newItem = (sender as Mobile.UI.DropDownList).SelectedItem;
                    list.SelectedObject = newItem;
                }
            }
            if (e.PropertyName == Mobile.UI.DropDownList.SelectedValueProperty.PropertyName)
            {
                if (list != null)
                {
                    var newValue = (sender as Mobile.UI.DropDownList).SelectedValue;
                    list.SelectedValue = newValue;
                }
            }
        }

        /// <summary>
        /// Only the PropertyChanged handler is removed. The control's own link to its element is
        /// cleared in its Dispose.
        /// </summary>
        void Release(Element element)
        {
            if (element != null)
            {
                element.PropertyChanged -= DropDownList_PropertyChanged;
            }
        }

        #region IDisposable Support
        private bool disposedValue = false;

        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The handler is removed from the current element; earlier elements were
                    // already released in OnElementChanged.
                    Release(Element);
                }
                disposedValue = true;
            }

            base.Dispose(disposing);
        }
        #endregion




    }

}
