/*
 * Shows Android dialogs, toasts and snackbars on the current MAUI activity. Each public method
 * posts its work to that activity's UI thread with RunOnUiThread; apart from the snackbar, errors
 * inside that work are logged rather than thrown. The alert, checkbox and radio dialogs share one
 * dark dialog theme and an OnShowListener that recolors their buttons once they appear. The choice
 * dialogs write the user's picks straight into the passed model lists before the save or cancel
 * action runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using DogNameGenerator.Service;
using DogNameGenerator.Droid.Common;
using Google.Android.Material.Dialog;
using Google.Android.Material.Snackbar;
using Microsoft.Extensions.Logging;
using MvvmCross;
using Location = Android.Locations.Location;
using DogNameGenerator.Model;

namespace DogNameGenerator.Droid.Services;

public class PopupService : IPopupService
{
    /// <summary>
    /// Read on every access, so each call targets whichever activity is current at that moment
    /// rather than one captured at construction.
    /// </summary>
    public Android.App.Activity Context => Microsoft.Maui.ApplicationModel.Platform.CurrentActivity;
    public string TAG => GetType().Name;

    private readonly ILogger _logger;
    /// <summary>
    /// The last snackbar shown by this service; making a new one dismisses it first, so this
    /// service shows at most one at a time.
    /// </summary>
    private Snackbar snackBar;

    public PopupService()
    {
        var loggerFactory = Mvx.IoCProvider.Resolve<ILoggerFactory>();
        _logger = loggerFactory.CreateLogger(GetType().Name);
    }

    public void ShowPopup(string title, string content, string firstButtonText, Action firstButtonAction, string secondButtonText, Action secondButtonAction, bool isCancelable = true)
    {
        _logger.LogTrace(TAG + ".ShowPopup");

        Context.RunOnUiThread(() =>
        {
            try
            {
                // Button labels are upper-cased, and isCancelable controls whether the user can
                // cancel the dialog with the back key.
                var builder = new MaterialAlertDialogBuilder(Context, Resource.Style.Theme_App_Dialog_Dark)
                    .SetTitle(title)
                    .SetMessage(content)
                    .SetPositiveButton(firstButtonText.ToUpper(), (s, e) => firstButtonAction())
                    .SetCancelable(isCancelable);

                // The negative button is added only when both a label and an action are given; an
                // empty label yields a one-button dialog.
                if (!string.IsNullOrEmpty(secondButtonText) && secondButtonAction != null)
                {
                    builder.SetNegativeButton(secondButtonText.ToUpper(), (s, e) => secondButtonAction());
                }

                var alertDialog = builder.Create();
                // The listener is attached before Show, so the button colors are in place when the
                // dialog appears.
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
        _logger.LogTrace(TAG + ".ShowToast");

        Context.RunOnUiThread(() =>
        {
            try
            {
                CustomToast.Show(Context, message, isLongDuration ? Android.Widget.ToastLength.Long : Android.Widget.ToastLength.Short);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "");
            }
        });
    }

    public void ShowSnackBar(object? view, string message, int duration, string actionText = "", System.Action? action = null)
    {
        _logger.LogTrace(TAG + ".ShowSnackBar");

        // This try covers only the posting; exceptions inside the posted lambda, such as a failed
        // cast when view is not an Android View, are not caught here.
        try
        {
            Context.RunOnUiThread(() =>
            {
                snackBar?.Dismiss();

                // duration goes to Snackbar.Make unchanged, so it takes Snackbar's length
                // constants or a time in milliseconds.
                snackBar = Snackbar.Make((Android.Views.View)view, message, duration);
                if (action != null)
                {
                    snackBar.SetAction(actionText, (Android.Views.View s) => action());
                }
                // Background and message text colors come from app color resources; the message
                // view is found by its snackbar_text id.
                snackBar.View.SetBackgroundColor(new Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.primaryColor)));
                ((Android.Widget.TextView)snackBar.View.FindViewById(Resource.Id.snackbar_text)).SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.secondaryTextColor)));
                snackBar.Show();
            });
        }
        catch { }
    }

    public void ShowCheckBoxPopup(string title, List<CheckBoxModel> filters, Action actionSave, Action actionCancel)
    {
        _logger.LogTrace(TAG + ".ShowCheckBoxPopup");

        Context.RunOnUiThread(() =>
        {
            try
            {
                var builder = new MaterialAlertDialogBuilder(Context, Resource.Style.Theme_App_Dialog_Dark).SetTitle(title);
                // Both arrays follow list order, so the index e.Which maps back to the matching
                // CheckBoxModel.
                var filterNames = filters.Select(x => GetHtmlText(x.Name)).ToArray();
                var activeFilter = filters.Select(x => x.IsChecked).ToArray();

                // Each toggle updates the model at once, so the models already hold the new states
                // when OK or cancel runs; nothing here restores earlier values on cancel.
                var alertDialog = builder
                    .SetMultiChoiceItems(filterNames, activeFilter, (s, e) => filters.ElementAt(e.Which).IsChecked = e.IsChecked)
                    .SetPositiveButton("OK", (s, e) => actionSave())
                    .SetNegativeButton(Context.GetString(Resource.String.cancel), (s, e) => actionCancel())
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

    public void ShowRadioGroupPopup(string title, List<DogNameGenerator.Model.RadioModel> items, Action actionSave, Action actionCancel)
    {
        _logger.LogTrace(TAG + ".ShowRadioGroupPopup");

        Context.RunOnUiThread(() =>
        {
            try
            {
                var builder = new MaterialAlertDialogBuilder(Context, Resource.Style.Theme_App_Dialog_Dark).SetTitle(title);
                var itemNames = items.Select(x => GetHtmlText(x.Name)).ToArray();

                var alertDialog = builder
                    .SetSingleChoiceItems(itemNames, items.FindIndex(x => x.IsSelected), (s, e) =>
                    {
                        // Every flag is cleared before the tapped one is set, so exactly one item
                        // is selected after any tap.
                        for (int i = 0; i < items.Count; i++)
                        {
                            items[i].IsSelected = false;
                        }

                        items.ElementAt(e.Which).IsSelected = true;
                    })
                    .SetPositiveButton("OK", (s, e) => actionSave())
                    .SetNegativeButton(Context.GetString(Resource.String.cancel), (s, e) => actionCancel())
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
    /// On Android N and later the legacy-mode overload is used, and older versions use the
    /// single-argument one. Both wrap the text in a font tag with a fixed color, and the text is
    /// inserted as it is, so any markup inside it is parsed too.
    /// </summary>
    private ISpanned GetHtmlText(string text)
    {
        _logger.LogTrace(TAG + ".GetHtmlText");

        if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
        {
            return Html.FromHtml("<font color='#ffffff'>" + text + "</font>", FromHtmlOptions.ModeLegacy);
        }
        else
        {
            return Html.FromHtml("<font color='#ffffff'>" + text + "</font>");
        }
    }

    /// <summary>
    /// Styles a dialog once it is shown: the positive and negative buttons take the tintColor2 and
    /// hintColor resources, and an optional EditText gets focus, a caret at its end and the soft
    /// keyboard.
    /// </summary>
    private class OnShowListener : Java.Lang.Object, IDialogInterfaceOnShowListener
    {
        private readonly ILogger _logger;
        private readonly AlertDialog _alertDialog;
        private readonly Android.Widget.EditText _editText;

        public string TAG => GetType().Name;

        public OnShowListener(AlertDialog alertDialog, ILogger logger, Android.Widget.EditText editText = null)
        {
            _alertDialog = alertDialog;
            _logger = logger;
            _editText = editText;
        }

        public void OnShow(IDialogInterface dialog)
        {
            _logger.LogTrace(TAG + ".OnShow");

            try
            {
                var context = Microsoft.Maui.ApplicationModel.Platform.CurrentActivity;
                // GetButton returns null for a button the dialog does not have, which the checks
                // below allow for.
                var positiveButton = _alertDialog.GetButton((int)DialogButtonType.Positive);
                var negativeButton = _alertDialog.GetButton((int)DialogButtonType.Negative);

                var manager = (Android.Views.InputMethods.InputMethodManager)context.GetSystemService(Android.Content.Context.InputMethodService);

                if (positiveButton != null)
                    positiveButton.SetTextColor(Android.Content.Res.ColorStateList.ValueOf(new Android.Graphics.Color(ContextCompat.GetColor(context, Resource.Color.tintColor2))));
                if (negativeButton != null)
                    negativeButton.SetTextColor(Android.Content.Res.ColorStateList.ValueOf(new Android.Graphics.Color(ContextCompat.GetColor(context, Resource.Color.hintColor))));

                if (_editText != null)
                {
                    _editText.RequestFocus();
                    _editText.SetSelection(_editText.Text.Length);
                    manager.ShowSoftInput(_editText, Android.Views.InputMethods.ShowFlags.Implicit);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "");
            }
        }
    }
}
