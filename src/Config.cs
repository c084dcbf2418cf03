/*
 * Drives a modal confirmation dialog: a plain model carries the header, description, button labels
 * and two callbacks, a component on the dialog object holds its UI references, and the controller
 * copies the model's texts into them on Open. Opening plays a sound, pops the container in and
 * activates the object; closing plays a sound and pops it out, and the object is deactivated only
 * when that tween finishes.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using Random = UnityEngine.Random;
using Velvomex.Utils;

public class ConfirmationDialogModel
{
    public string headerText;
    public string descriptionText;
    public string noText;
    public string yesText;
    public Action noCallback;
    public Action yesCallback;
}

public class ConfirmationDialogRefs : MonoBehaviour
{
    public Text headerText;
    public Text descText;
    public Text button1Text;
    public Text button2Text;
    public Transform dialogContainer;
}

public class ConfirmationDialogViewController : BaseController
{
    private ConfirmationDialogRefs refs;
    private ConfirmationDialogModel confirmationDialogModel;

    public void Open(GameObject obj, object viewModel = null)
    {
        // The component is looked up only on the first Open, so later calls keep using that first
        // object's refs whatever obj is passed.
        if (refs == null)
        {
            refs = obj.GetComponent<ConfirmationDialogRefs>();
        }

        // viewModel must be a ConfirmationDialogModel; with the null default, SetTexts fails when
        // it reads the model's fields.
        confirmationDialogModel = (ConfirmationDialogModel)viewModel;
        SetTexts();
        Singleton<SoundController>.Instance.PlaySfx(Sfx.MenuOpen, 0.4f);
        AnimationHandler.PopIn(refs.dialogContainer, 0.5f);

        SetState(true);
    }

    public void Close()
    {
        Singleton<SoundController>.Instance.PlaySfx(Sfx.MenuClose, 0.4f);
        AnimationHandler.PopOut(refs.dialogContainer, TweenComplete, 0.15f);
    }

    private void SetTexts()
    {
        refs.headerText.text = confirmationDialogModel.headerText;
        refs.descText.text = confirmationDialogModel.descriptionText;
        refs.button1Text.text = confirmationDialogModel.noText;
        refs.button2Text.text = confirmationDialogModel.yesText;
    }

    private void SetState(bool state)
    {
        refs.gameObject.SetActive(state);
    }

    private void TweenComplete()
    {
        SetState(false);
    }
}
