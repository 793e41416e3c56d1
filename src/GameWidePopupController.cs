/*
 * Keeps at most one popup from the popups list open at a time. Show only records a name and an
 * argument. The next Update closes any open popup, finds the new one by GameObject name, activates
 * it and hands it the argument. Because of this, several Show calls in one frame leave only the
 * last one.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class GameWidePopupController : MonoBehaviour
{
    public static GameWidePopupController Instance { get; private set; }

    public List<ParametrisedPopup> popups = new List<ParametrisedPopup>();

    private ParametrisedPopup currentPopup;
    private bool switchRequested;
    private string nextPopup;
    private object nextParam;

    public void Start()
    {
        Instance = this;
    }

    public void Show(string name)
    {
        Show(name, null);
    }

    public void Show(string name, object param)
    {
        this.nextPopup = name;
        this.nextParam = param;
        this.switchRequested = true;
    }

    public void Update()
    {
        if (this.switchRequested)
        {
            this.switchRequested = false;
            if (this.currentPopup != null)
            {
                this.Hide();
            }
            // The name must match an entry's GameObject name; with no match, FirstOrDefault yields
            // null and the next line throws.
            this.currentPopup = this.popups.FirstOrDefault(x => x.name == this.nextPopup);
            this.currentPopup.gameObject.SetActive(true);
            this.currentPopup.InitPopup(this.nextParam);
        }
    }

    public void Hide()
    {
        if (this.currentPopup == null)
        {
            return;
        }
        this.currentPopup.OnClosed();
        this.currentPopup.gameObject.SetActive(false);
        this.currentPopup = null;
    }

    public bool Back()
    {
        if (this.currentPopup != null)
        {
            // Back reports true whenever a popup is open, even when ShouldPreventBack keeps it
            // open; it returns false only when nothing is showing.
            if(!this.currentPopup.ShouldPreventBack)
            {
                this.Hide();
            }
            return true;
        }
        return false;
    }
}
