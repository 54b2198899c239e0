/*
 * Turns a Forms Editor into a text view that can be selected but offers no editing. The native
 * control is a FormsEditText subclass with suggestions off, the soft keyboard is not shown on
 * focus, and the text is selectable. Two ActionMode callbacks shape the popups. The selection menu
 * is cut down to a single entry, and from Android M the insertion popup is refused when it would
 * be created.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Java.Lang;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class ReadOnlyTextEditor : FormsEditText
    {
        public ReadOnlyTextEditor(Android.Content.Context context) : base(context)
        {
        }

        public override bool IsSuggestionsEnabled { get { return false; } }
    }

    public class ReadOnlyTextEditorRenderer : TextEditorRenderer
    {
        public ReadOnlyTextEditorRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Swaps in ReadOnlyTextEditor so its suggestions override takes effect for this renderer.
        /// </summary>
        protected override FormsEditText CreateNativeControl()
        {
            return new ReadOnlyTextEditor(Context);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {

                var entry = (DalveTra.MeteoStation.Mobile.UI.TextEditor)e.NewElement;

                Control.ShowSoftInputOnFocus = false;
                Control.SetTextIsSelectable(true);
                Control.CustomSelectionActionModeCallback = new SelectionCallback();

                // CustomInsertionActionModeCallback exists only from API 23, so older versions
                // keep the default insertion handling.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
                {
                    Control.CustomInsertionActionModeCallback = new InsertionCallback();
                }
            }
        }

        public class InsertionCallback : Java.Lang.Object, ActionMode.ICallback
        {
            public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
            {
                return false;
            }

            /// <summary>
            /// Returning false cancels the insertion action mode, so no popup appears at the
            /// cursor.
            /// </summary>
            public bool OnCreateActionMode(ActionMode mode, IMenu menu)
            {
                return false;
            }

            public void OnDestroyActionMode(ActionMode mode)
            {
            }

            public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
            {
                return true;
            }
        }

        public class SelectionCallback : Java.Lang.Object, ActionMode.ICallback
        {
            const int CopyId = 16908321;

            public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
            {
                return false;
            }

            public bool OnCreateActionMode(ActionMode mode, IMenu menu)
            {
                return true;
            }

            public void OnDestroyActionMode(ActionMode mode)
            {
            }

            /// <summary>
            /// Keeps only the item with CopyId. Its title is read before the menu is cleared, then
            /// one item with that id and title is added back. Since OnActionItemClicked returns
            /// false, the text view's own handling for that id still runs on click.
            /// </summary>
            public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
            {
                try
                {
                    var item = menu.FindItem(CopyId);
                    var copyTitle = item.TitleFormatted;

                    menu.Clear();
                    
                    menu.Add(0, CopyId, 0, copyTitle);
                }
                catch
                {
                    
                }
                // If FindItem finds no such item it returns null, and reading the title throws
                // before Clear. The empty catch then leaves the menu unchanged, and true still
                // lets the popup show.
                return true;
            }
        }
    }
}
