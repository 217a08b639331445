/*
 * Declares platform-neutral dialogs: button popups, toasts, snackbars, and checkbox or radio list
 * pickers that report save or cancel through callbacks.
 */
using System;
using System.Collections.Generic;
using CatNameGenerator.Model;

namespace CatNameGenerator.Service
{
    public interface IPopupService
    {
        void ShowPopup(string title, string content, string firstButtonText, Action firstButtonAction,
            string secondButtonText = null, Action secondButtonAction = null, bool isCancelable = true);

        void ShowToast(string message, bool isLongToastLength = false);

        /// <summary>
        /// The view parameter is typed object, so this interface needs no platform view type.
        /// </summary>
        void ShowSnackBar(object view, string message, int duration, string actionText = "", Action action = null);

        void ShowCheckBoxPopup(string title, List<CheckBoxModel> items, Action actionSave,
            Action actionCancel);

        void ShowRadioGroupPopup(string title, List<RadioModel> items, Action actionSave, Action actionCancel);
    }
}
