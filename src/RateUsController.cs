/*
 * Forwards Open and Close to its own RateUsViewController. The viewModel argument is accepted but
 * not used.
 */
using UnityEngine;

public class RateUsController : BaseController
{
    private RateUsViewController rateUsViewController;

    public RateUsController()
    {
        rateUsViewController = new RateUsViewController();
    }

    public void Open(GameObject obj, object viewModel = null)
    {
        rateUsViewController.Open(obj);
    }

    public void Close()
    {
        rateUsViewController.Close();
    }
}
