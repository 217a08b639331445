/*
 * Implements the popup service with Android Material dialogs, toasts and snackbars. All of the
 * work is posted to the UI thread of whichever activity is current at the time of the call. Each
 * dialog uses the Material3 dialog style, connects its buttons to the actions it is given, and
 * gets a private show listener that recolors the positive and negative buttons once the dialog is
 * on screen. The checkbox and radio dialogs change the model lists they are given in place as the
 * user taps, so the save and cancel actions read the results from those same lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using CatNameGenerator.Droid.Common;
using CatNameGenerator.Model;
using CatNameGenerator.Service;
using Google.Android.Material.Dialog;
using Google.Android.Material.Snackbar;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.ApplicationModel;
using MvvmCross;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace CatNameGenerator.Droid.Services
{
    public class PopupService : IPopupService
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Holds the last snackbar this service showed, so that the next call can dismiss it before
        /// showing a new one.
        /// </summary>
        private Snackbar snackBar;

        /// <summary>
        /// Read again on every access rather than stored, so each popup attaches to whichever
        /// activity the MAUI platform layer reports as current at that moment.
        /// </summary>
        public Android.App.Activity Context
        {
            get { return Microsoft.Maui.ApplicationModel.Platform.CurrentActivity; }
        }

        public string TAG
        {
            get { return this.GetType().Name; }
        }

        public PopupService()
        {
            var loggerFactory = Mvx.IoCProvider.Resolve<ILoggerFactory>();
            _logger = loggerFactory.CreateLogger(GetType().Name);
        }

        public void ShowPopup(string title, string content, string firstButtonText,    System.Action firstButtonAction, string secondButtonText,
            System.Action secondButtonAction, bool isCancelable = true)
        {
            _logger.LogTrace($"{TAG}.ShowPopup");
            // The try/catch sits inside the posted action, so errors while building or showing the
            // dialog are logged on the UI thread and never reach the caller.
            Context.RunOnUiThread(() =>
           {
               try
               {
                   // The first button is always added as the positive button, with its text
                   // upper-cased. A null firstButtonText makes ToUpper throw; the catch logs the
                   // exception and no dialog appears.
                   var builder = new MaterialAlertDialogBuilder(Context, Resource.Style.MaterialAlertDialog_Material3)
                        .SetTitle(title)
                        .SetMessage(content)
                        .SetPositiveButton(firstButtonText.ToUpper(), (s, e) =>
                        {
                            firstButtonAction.Invoke();
                        })
                        .SetCancelable(isCancelable);

                   // The negative button is added only when both its text and its action are
                   // supplied. For example, passing null for secondButtonAction gives a dialog
                   // with one button.
                   if (!string.IsNullOrEmpty(secondButtonText) && secondButtonAction != null)
                   {
                       builder.SetNegativeButton(secondButtonText.ToUpper(), (s, e) =>
                       {
                           secondButtonAction.Invoke();
                       });
                   }
                   AlertDialog alertDialog = builder.Create();
                   // AlertDialog.GetButton returns the buttons only after the dialog is shown,
                   // which is why the recoloring is done in a show listener attached before Show.
                   alertDialog.SetOnShowListener(new OnShowListener(alertDialog, _logger));
                   alertDialog.Show();
               }
               catch (Exception ex)
               {
                   _logger.LogError(ex, "");
               }
           });
        }

        public void ShowToast(string message, bool isLongDuration = false)
        {
            _logger.LogTrace($"{TAG}.ShowToast");
            Context.RunOnUiThread(() =>
            {
                try
                {
                    // The flag picks the toast length: false gives Short and true gives Long. The
                    // toast is shown through CustomToast using the current activity.
                    CustomToast.Show(Context, message, isLongDuration ? Android.Widget.ToastLength.Long : Android.Widget.ToastLength.Short);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "");
                }
            });
        }

        public void ShowSnackBar(object view, string message, int duration, string actionText = "", System.Action action = null)
        {
            _logger.LogTrace($"{TAG}.ShowSnackBar");
            try
            {
                Context.RunOnUiThread(() =>
                {
                    // Dismisses the previous snackbar before creating the new one. On the first
                    // call the field is null, so nothing is dismissed.
                    snackBar?.Dismiss();

                    // view must be an Android View. duration is passed straight to Snackbar.Make,
                    // so it accepts the Snackbar length constants or a time in milliseconds.
                    snackBar = Snackbar.Make(((Android.Views.View)view), message, duration);
                    // The action button is added only when an action is given. actionText on its
                    // own has no effect.
                    if (action != null)
                    {
                        snackBar.
                        SetAction(actionText, s =>
                        {
                            action.Invoke();
                        });
                    }
                    // Every snackbar is restyled the same way: a deep_black background, and white
                    // message text on the view found by the Material snackbar_text id.
                    snackBar.View.SetBackgroundColor(new Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.deep_black)));
                    ((TextView)snackBar.View.FindViewById(Resource.Id.snackbar_text)).SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.white)));
                    snackBar.Show();
                });
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "");
            }
        }

        public void ShowCheckBoxPopup(string title, List<CheckBoxModel> filters, System.Action actionSave, System.Action actionCancel)
        {
            _logger.LogTrace($"{TAG}.ShowCheckBoxPopup");
            Context.RunOnUiThread(() =>
            {
                try
                {
                    var builder = new MaterialAlertDialogBuilder(Context, Resource.Style.MaterialAlertDialog_Material3)
                         .SetTitle(title);

                    // The labels and checked states are built as parallel arrays in the order of
                    // filters, so the index e.Which in the click handler points back to the same
                    // CheckBoxModel.
                    var list = filters.Select(x => GetHtmlText(x.Name)).ToArray();
                    var checkedList = filters.Select(x => x.IsChecked).ToArray();

                    AlertDialog alertDialog = builder
                         .SetMultiChoiceItems(list, checkedList, (s, e) =>
                         {
                             var item = filters.ElementAt(e.Which);
                             // Each toggle is written straight into the caller's model, so the
                             // changes are already in the list when actionCancel runs.
                             item.IsChecked = e.IsChecked;
                         })
                         .SetPositiveButton("OK", (s, e) =>
                         {
                             actionSave.Invoke();
                         })
                         .SetNegativeButton(Context.GetString(Resource.String.cancel), (s, e) =>
                         {
                             actionCancel.Invoke();
                         })
                         .Create();

                    alertDialog.SetOnShowListener(new OnShowListener(alertDialog, _logger));
                    alertDialog.Show();
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "");
                }
            });
        }

        public void ShowRadioGroupPopup(string title, List<RadioModel> items, System.Action actionSave, System.Action actionCancel)
        {
            _logger.LogTrace($"{TAG}.ShowRadioGroupPopup");
            Context.RunOnUiThread(() =>
            {
                try
                {
                    var builder = new MaterialAlertDialogBuilder(Context, Resource.Style.MaterialAlertDialog_Material3)
                         .SetTitle(title);

                    var list = items.Select(x => GetHtmlText(x.Name)).ToArray();

                    // FindIndex returns -1 when no item is selected, and that value opens the
                    // dialog with no choice checked.
                    AlertDialog alertDialog = builder.SetSingleChoiceItems(list, items.FindIndex(x => x.IsSelected), (s, e) =>
                         {
                             // Every IsSelected is cleared before the tapped item is set, so after
                             // a tap exactly one item is selected. For example, tapping index 2 of
                             // three items leaves only items[2] selected.
                             for (int i = 0; i < items.Count; i++)
                             {
                                 items[i].IsSelected = false;
                             }

                             var item = items.ElementAt(e.Which);
                             item.IsSelected = true;
                         })
                         .SetPositiveButton("OK", (s, e) =>
                         {
                             actionSave.Invoke();
                         })
                         .SetNegativeButton(Context.GetString(Resource.String.cancel), (s, e) =>
                         {
                             actionCancel.Invoke();
                         })
                         .Create();

                    alertDialog.SetOnShowListener(new OnShowListener(alertDialog, _logger));
                    alertDialog.Show();
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "");
                }
            });
        }

        /// <summary>
        /// Wraps the label in a white font tag and parses it as HTML. It uses the legacy-mode
        /// overload on Android N and later and the older overload below that, so markup inside the
        /// label is rendered too.
        /// </summary>
        private Android.Text.ISpanned GetHtmlText(string text)
        {
            _logger.LogTrace($"{TAG}.GetHtmlText");
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.N)
            {
                return Android.Text.Html.FromHtml($"<font color='#ffffff'>{text}</font>", Android.Text.FromHtmlOptions.ModeLegacy);
            }
            else
            {
                return Android.Text.Html.FromHtml($"<font color='#ffffff'>{text}</font>");
            }
        }

        /// <summary>
        /// Recolors the buttons of a dialog once it is shown, and can also focus an edit field.
        /// Every caller in this service passes no edit text, so only the recoloring runs.
        /// </summary>
        private class OnShowListener : Java.Lang.Object, Android.Content.IDialogInterfaceOnShowListener
        {
            private readonly ILogger _logger;
            private readonly AlertDialog _alertDialog;
            private readonly Android.Widget.EditText _editText;

            public string TAG
            {
                get { return this.GetType().Name; }
            }

            public OnShowListener(AlertDialog alertDialog, ILogger logger, Android.Widget.EditText editText = null)
            {
                _alertDialog = alertDialog;
                _logger = logger;
                _editText = editText;
            }

            public void OnShow(Android.Content.IDialogInterface dialog)
            {
                _logger.LogTrace($"{TAG}.OnShow");
                try
                {
                    var context = Microsoft.Maui.ApplicationModel.Platform.CurrentActivity;
                    var buttonYes = _alertDialog.GetButton((int)Android.Content.DialogButtonType.Positive);
                    var buttonNo = _alertDialog.GetButton((int)Android.Content.DialogButtonType.Negative);

                    var imm = (Android.Views.InputMethods.InputMethodManager)context.GetSystemService(Android.Content.Context.InputMethodService);

                    // The null checks cover dialogs that lack a button, such as a popup created
                    // without a second button.
                    if (buttonYes != null)
                    {
                        buttonYes.SetTextColor(Android.Content.Res.ColorStateList.ValueOf(new Color(ContextCompat.GetColor(context, Resource.Color.primary_button_text))));
                    }
                    if (buttonNo != null)
                    {
                        buttonNo.SetTextColor(Android.Content.Res.ColorStateList.ValueOf(new Color(ContextCompat.GetColor(context, Resource.Color.text_secondary))));
                    }

                    // When there is an edit text, it receives focus, the cursor moves to the end
                    // of its text, and the soft keyboard is requested implicitly.
                    if (_editText != null)
                    {
                        _editText.RequestFocus();
                        _editText.SetSelection(_editText.Text.Length);
                        imm.ShowSoftInput(_editText, Android.Views.InputMethods.ShowFlags.Implicit);
                    }
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "");
                }
            }
        }
    }

}
