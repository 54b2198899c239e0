/*
 * Editor handler that shows text the user can select and copy but cannot type into. It uses
 * ReadOnlyTextEditor as the platform view. After the base hookup it hides the soft keyboard,
 * clears the input type and enables selection. Two action-mode callbacks shape the context menus:
 * the selection menu is reduced to a single copy item, and the insertion menu is never shown.
 */
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Microsoft.Maui;
using Microsoft.Maui.Handlers;
using System;
using static DalveTra.MeteoStation.Mobile.Droid.UI.ReadOnlyTextEditorHandler;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class ReadOnlyTextEditorHandler : EditorHandler
    {
        public ReadOnlyTextEditorHandler() : base(Mapper)
        {
        }

        public ReadOnlyTextEditorHandler(IPropertyMapper mapper, CommandMapper commandMapper = null) : base(mapper, commandMapper)
        {
        }

        protected override TextEntry CreatePlatformView()
        {
            return new ReadOnlyTextEditor(Context);
        }

        protected override void ConnectHandler(AppCompatEditText platformView)
        {
            base.ConnectHandler(platformView);

            // These settings run after the base connection, so they are the last ones applied to
            // the view.
            platformView.Gravity |= GravityFlags.CenterVertical;
            platformView.ShowSoftInputOnFocus = false;
            // A null input type, together with no soft input on focus, keeps the keyboard away,
            // while SetTextIsSelectable still allows selecting.
            platformView.InputType = Android.Text.InputTypes.Null;
            platformView.SetTextIsSelectable(true);

            platformView.CustomSelectionActionModeCallback = new SelectionCallback();
            // CustomInsertionActionModeCallback exists only from API 23 (M), so older versions
            // keep their default insertion menu.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                platformView.CustomInsertionActionModeCallback = new InsertionCallback();
            }
        }

        public class SelectionCallback : Java.Lang.Object, ActionMode.ICallback
        {
            private const int CopyId = Android.Resource.Id.Copy;

            public bool OnActionItemClicked(ActionMode? mode, IMenuItem? item)
            {
                return false;
            }

            public bool OnCreateActionMode(ActionMode? mode, IMenu? menu)
            {
                return true;
            }

            public void OnDestroyActionMode(ActionMode? mode)
            {
            }

            public bool OnPrepareActionMode(ActionMode? mode, IMenu? menu)
            {
                try
                {
                    // Reads the platform's own copy title before clearing the menu, so the one
                    // item that remains keeps its localized label. If no copy item exists, the
                    // exception is swallowed and the menu stays as it was.
                    var copyString = menu.FindItem(CopyId).TitleFormatted;
                    menu.Clear();
                    menu.Add(0, CopyId, 0, copyString);
                }
                catch
                {
                    // This might fail on some Android versions.
                }

                return true;
            }
        }

        public class InsertionCallback : Java.Lang.Object, ActionMode.ICallback
        {
            public bool OnActionItemClicked(ActionMode? mode, IMenuItem? item)
            {
                return false;
            }

            public bool OnCreateActionMode(ActionMode? mode, IMenu? menu)
            {
                // Returning false cancels the action mode, so tapping the cursor shows no paste
                // menu.
                return false;
            }

            public void OnDestroyActionMode(ActionMode? mode)
            {
            }

            public bool OnPrepareActionMode(ActionMode? mode, IMenu? menu)
            {
                return true;
            }
        }
    }
}
