/*
 * Redeems a typed gift key against a web service. InitPopup normalises the key and handles a few
 * fixed phrases locally. Otherwise it starts two coroutines that race: DoFetching asks the server
 * and stops DoLoading on a usable reply, while DoLoading animates dots for about 15 seconds, then
 * stops DoFetching and reports a connection failure. A reward reply is recorded in a '|'-joined
 * list of used keys and passed to the GiftReceived popup.
 */
using System.Linq;
using UnityEngine;

public class GiftRedeemPopup : ParametrisedPopup
{
    private const string GIFT_KEYS_SUCCESSFULY_TRIED = "GiftKeysSuccessfullyTried";

    public GameObject button;

    private Coroutine loadingCoroutine;
    private Coroutine fetchingCoroutine;

    public UILabel status;

    /// <summary>
    /// Only words in the fixed list are lowercased. For example "  Rainbow " becomes "rainbow",
    /// while "AbC12" stays "AbC12" apart from trimming.
    /// </summary>
    public string PrepareKey(object keyInput)
    {
        var trimmedKey = keyInput.ToString().Trim();
        if (trimmedKey.ToLower().IsOneOf(new[] { "mercat", "rainbow", "axolotl", "baobab", "platypus", "sunfish" }))
        {
            return trimmedKey.ToLower();
        }

        return trimmedKey;
    }

    public override void InitPopup(object arg)
    {
        var keyInput = PrepareKey(arg);

        // Stopping both earlier coroutines first keeps a previous attempt's timeout or reply from
        // overwriting this attempt's status.
        if (loadingCoroutine != null)
        {
            StopCoroutine(loadingCoroutine);
        }

        if (fetchingCoroutine != null)
        {
            StopCoroutine(fetchingCoroutine);
        }

        // Compared after PrepareKey, which keeps the case of keys outside its word list, so these
        // phrases match only when typed in lowercase.
        if (keyInput == "tell me who i am")
        {
            var guid = ES.LoadString("GUIDAnalyticsID", "Anonymous");
            SetStatusAndShowButton(guid);
            return;
        }

        if (keyInput == "delete my save")
        {
            // Wipes every PlayerPrefs value and quits the application.
            PlayerPrefs.DeleteAll();
            Application.Quit();
            return;
        }

        if (keyInput == string.Empty || keyInput == "...")
        {
            SetStatusAndShowButton("Invalid gift key.");
            return;
        }

        loadingCoroutine = StartCoroutine(DoLoading());
        fetchingCoroutine = StartCoroutine(DoFetching(keyInput));
    }

    public void Close()
    {
        GameWidePopupController.Instance.Hide();
    }

    public void Redeem()
    {
    }

    private System.Collections.IEnumerator DoFetching(string key)
    {
        using (var www = new WWW($"https://gifts.example/api/demongate/redeem/{key}"))
        {
            yield return www;
            // An error or an empty reply leaves the loading animation running until its timeout
            // reports a connection failure.
            if (www != null && string.IsNullOrEmpty(www.error) && www.text != string.Empty)
            {
                if (loadingCoroutine != null)
                {
                    StopCoroutine(loadingCoroutine);
                }

                var reply = www.text;
                // Server replies are checked before the local list, so a server refusal is shown
                // first; only a reward reply is tested against WasAlreadyUsed.
                if (reply == "#0#")
                {
                    SetStatusAndShowButton("This gift was already redeemed by somebody else.");
                }
                else if (reply == "#-#")
                {
                    SetStatusAndShowButton("Invalid gift key.");
                }
                else if (WasAlreadyUsed(key))
                {
                    SetStatusAndShowButton("You already used this key.");
                }
                else
                {
                    // The key is recorded before the GiftReceived popup grants anything, so the
                    // same key is refused on the next try.
                    AddUsedSuccessful(key);

                    var parts = www.text.Split('|');
                    GameWidePopupController.Instance.Show("GiftReceived", parts);
                }
            }

        }

        // Runs after any fetch that completes, whatever the reply; a fetch stopped by the timeout
        // never gets here. The key is cut to 50 characters, and exceptions from analytics are
        // swallowed.
        try
        {
            var limitedKey = key;
            if (limitedKey.Length > 50)
            {
                limitedKey = limitedKey.Substring(0, 50);
            }

            GameAnalyticsSDK.GameAnalytics.NewDesignEvent($"GiftCodeAttempted:{limitedKey}");
        }
        catch
        {
        }
    }

    private System.Collections.IEnumerator DoLoading()
    {
        button.SetActive(false);
        // Fifteen rounds of three 0.33 s realtime waits give a timeout of about 14.85 s that does
        // not depend on time scale.
        for (var i = 0; i < 15; i++)
        {
            status.text = ".";
            yield return new WaitForSecondsRealtime(0.33f);
            status.text = "..";
            yield return new WaitForSecondsRealtime(0.33f);
            status.text = "...";
            yield return new WaitForSecondsRealtime(0.33f);
        }

        if (fetchingCoroutine != null)
        {
            StopCoroutine(fetchingCoroutine);
        }

        SetStatusAndShowButton("Could not connect to server. Please try again.");
    }

    private void SetStatusAndShowButton(string text)
    {
        status.text = text;
        button.SetActive(true);
    }

    /// <summary>
    /// The first save stores "|abc", which splits into "" and "abc", so "abc" matches.
    /// </summary>
    public static bool WasAlreadyUsed(string key)
    {
        var usedKeys = ES.LoadString(GIFT_KEYS_SUCCESSFULY_TRIED, string.Empty);
        return usedKeys.Split('|').Any(x => x == key);
    }

    private void AddUsedSuccessful(string key)
    {
        var usedKeys = ES.LoadString(GIFT_KEYS_SUCCESSFULY_TRIED, string.Empty);
        ES.Save(GIFT_KEYS_SUCCESSFULY_TRIED, usedKeys + "|" + key);
    }
}
