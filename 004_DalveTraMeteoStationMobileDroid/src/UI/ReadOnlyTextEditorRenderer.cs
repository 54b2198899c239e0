/*
 * Turns a TextEditor into a text view that can be selected and copied without bringing up the soft
 * keyboard. Suggestions are off, focus does not show the keyboard, the selection menu is cut down
 * to a single copy item, and on Android M and later the cursor menu is suppressed.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Java.Lang;

using DalveTra.MeteoStation.Mobile.Droid.UI;
using DalveTra.MeteoStation.Mobile.UI;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(DalveTra.MeteoStation.Mobile.UI.TextEditor), typeof(ReadOnlyTextEditorRenderer))]
namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class ReadOnlyTextEditor : FormsEditText
    {
        public ReadOnlyTextEditor(Context context) : base(context)
        {
        }

        /// <summary>
        /// Disables the text view's suggestion popups.
        /// </summary>
        public override bool IsSuggestionsEnabled => false;
    }

    public class ReadOnlyTextEditorRenderer : TextEditorRenderer
    {
        public ReadOnlyTextEditorRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// The base renderer builds its native control here. As a result, the TextEditorRenderer
        /// styling applied in base.OnElementChanged lands on this subclass.
        /// </summary>
        protected override FormsEditText CreateNativeControl()
        {
            return new ReadOnlyTextEditor(Context);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Editor> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                var element = (TextEditor)e.NewElement;

                Control.ShowSoftInputOnFocus = false;
                Control.SetTextIsSelectable(true);
                Control.CustomSelectionActionModeCallback = new SelectionCallback();
                // CustomInsertionActionModeCallback exists only from API 23, so older versions
                // keep the default cursor menu.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
                { 
                    Control.CustomInsertionActionModeCallback = new InsertionCallback();
                }
            }
        }

        /// <summary>
        /// OnCreateActionMode returns false, which cancels the action mode, so the cursor menu
        /// never opens.
        /// </summary>
        public class InsertionCallback : Object, ActionMode.ICallback
        {
            public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
            {
                return false;
            }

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

        public class SelectionCallback : Object, ActionMode.ICallback
        {
            private const int CopyId = 16908321;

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
            /// The copy item's title is read before Clear so the system's own label is kept. If
            /// FindItem returns null, the exception is thrown before Clear and swallowed, and the
            /// menu stays as the system prepared it.
            /// </summary>
            public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
            {
                try
                {
                    var copy = menu.FindItem(CopyId).TitleFormatted;
                    menu.Clear();
                    menu.Add(0, CopyId, 0, copy);
                }
                catch
                {
                }
                return true;
            }
        }
    }
}
