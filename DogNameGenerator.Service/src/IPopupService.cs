/*
 * Declares the platform dialogs: message popups, toasts, snack bars and check-box or radio-group
 * choice popups, each reporting back through Action callbacks.
 */
using DogNameGenerator.Model;
using System;
using System.Collections.Generic;

namespace DogNameGenerator.Service
{
    public interface IPopupService
    {
        /// <summary>
        /// The second button is optional, and isCancelable defaults to true.
        /// </summary>
        void ShowPopup(string title, string content, string firstButtonText, Action firstButtonAction, string secondButtonText = null,
            Action secondButtonAction = null, bool isCancelable = true);

        void ShowToast(string message, bool isLongToastLength = false);

        /// <summary>
        /// The view is typed as object, so the caller passes whatever view the platform uses.
        /// </summary>
        void ShowSnackBar(object view, string message, int duration, string actionText = "", Action action = null);

        void ShowCheckBoxPopup(string title, List<CheckBoxModel> items, Action actionSave, Action actionCancel);

        void ShowRadioGroupPopup(string title, List<RadioModel> items, Action actionSave, Action actionCancel);
    }
}
