/*
 * Builds a PopUp with its shop, power-ups and settings panels for either the menu or the game, and
 * wires its animator events. Make returns the PopUp and a list of those three panels; the game
 * adds more before calling Clips, and since the close event reads the list when it fires, panels
 * added later would be hidden too. The rows table makes one PowerUpsItem per entry, and the toggle
 * buttons call the caller's action, so the caller decides what a click does.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Build;

// The popup (PopUp) as the menu and the game lay it out, and the events its clips run.
static class PopUps
{
    /// <summary>
    /// Each row gives a PowerUpsItem its levelPref and price list; the first row has 10 prices, the
    /// others 6.
    /// </summary>
    public static readonly (string pref, int[] prices)[] rows =
    {
        ("LevelASSkill", new[] { 0, 200, 400, 600, 800, 1000, 1200, 1400, 1600, 1800 }),
        ("LevelSkillQuaiThu", new[] { 500, 300, 600, 900, 1200, 1500 }),
        ("LevelSkillChemGio", new[] { 500, 300, 600, 900, 1200, 1500 }),
        ("LevelSkillBatTu", new[] { 0, 300, 600, 900, 1200, 1500 }),
    };

    // The shop, power-ups and settings panels; back is the power-ups and shop panels' way out. The
    // toggles sit in the settings panel, or in the game's pause panel.
    public static (PopUp, List<GameObject>) Make(Transform parent, bool isMenu, System.Action<string> toggle, Transform toggles = null)
    {
        var go = UI("PopUp", parent, false);
        var popUp = Add<PopUp>(go, p => p.isMenu = isMenu);
        // back is ClosePanel in the menu and BackToGOPanel in the game, and its buttons are named
        // Close or Back to match.
        UnityAction back = isMenu ? (UnityAction)popUp.ClosePanel : popUp.BackToGOPanel;

        var shop = UI("ShopPanel", go.transform, false);
        popUp.totalCoinTextInShop = Label("ShopCoins", shop.transform);
        // foreach gives each lambda its own item, so every Buy button passes its own string;
        // RemoveAds passes "Ads" to the same method.
        foreach (var item in new[] { "3000", "7000", "15000", "25000", "45000" })
            Button("Buy" + item, shop.transform, () => popUp.PurcharseItem(item));
        Button("RemoveAds", shop.transform, () => popUp.PurcharseItem("Ads"));
        var powerUpsInShop = Button("PowerUps", shop.transform, popUp.ShowPowerUpsPanel);
        Button(isMenu ? "Close" : "Back", shop.transform, back);

        var powerUps = UI("PowerUpsPanel", go.transform, false);
        popUp.totalCoinText = Label("PowerUpsCoins", powerUps.transform);
        var items = new PowerUpsItem[rows.Length];
        for (int i = 0; i < rows.Length; i++)
        {
            var row = UI(rows[i].pref, powerUps.transform);
            var item = items[i] = Add<PowerUpsItem>(row);
            item.levelPref = rows[i].pref;
            item.prices = rows[i].prices;
            item.levelText = Label("Level", row.transform);
            item.priceText = Label("Price", row.transform);
            item.popUp = popUp;
            // Button names drop "Level", giving UpgradeASSkill, UpgradeSkillQuaiThu and so on.
            Button("Upgrade" + rows[i].pref.Replace("Level", ""), row.transform, item.Upgrade);
        }
        Button(isMenu ? "Close" : "Back", powerUps.transform, back);

        var settings = UI("SettingsPanel", go.transform, false);
        var knobs = new Dictionary<string, RectTransform>();
        // With toggles null, as in the menu, the buttons go into the settings panel; each passes
        // its own name to toggle.
        foreach (var name in new[] { "Music", "Sound", "PlayMode" })
            knobs[name] = (RectTransform)Button(name, toggles ?? settings.transform, () => toggle(name)).transform;
        // Every knob starts at anchored x 40.
        foreach (var knob in knobs.Values) knob.anchoredPosition3D = new Vector3(40, 0, 0);
        // Alpha 0 makes the notice invisible even though its object is active.
        Label("ModeNotice", settings.transform, "Finish the story first").color = new Color32(0, 0, 0, 0);
        Button("Close", settings.transform, popUp.ClosePanel);

        Fields(popUp, new
        {
            rectTranMusic = knobs["Music"], rectTranSound = knobs["Sound"], rectTranMode = knobs["PlayMode"],
            btnPowerUpsInCashShop = powerUpsInShop.transform, chamThan = Img("ChamThan", go.transform, false).gameObject,
            powerUpsItemScript = items,
        });
        return (popUp, new List<GameObject> { shop, powerUps, settings });
    }

    // After opening and after closing, the clips ask for the next content; closing hides the panels.
    public static void Clips(PopUp popUp, List<GameObject> panels)
    {
        // Finds a direct child of the popup by name each time an event fires.
        GameObject Panel(string name) => popUp.transform.Find(name).gameObject;
        // Becoming active and OpenPopUp both show the next content at 0.3. The To events open
        // their panel at 0; CloseSaveMe hides the save-me panel at 0.3 and reopens the popup;
        // ToGameOver sends ToGameover at 0, ShowResult at 0.2, then shows the game-over panel at
        // 0.3.
        Build.Clips(popUp.gameObject)
            .OnActive(0.3f, go => popUp.ShowNextContent())
            .On("OpenPopUp", 0.3f, go => popUp.ShowNextContent())
            .On("ClosePopUp", 0.3f, go =>
            {
                // Closing hides every listed panel first, then sends CheckClose, then shows the
                // next content, in that order.
                foreach (var panel in panels) panel.SetActive(false);
                go.SendMessage("CheckClose");
                popUp.ShowNextContent();
            })
            .On("ToShop", 0, go => Panel("ShopPanel").SetActive(true))
            .On("ToPowerUps", 0, go => Panel("PowerUpsPanel").SetActive(true))
            .On("ToSettings", 0, go => Panel("SettingsPanel").SetActive(true))
            .On("ToSaveMe", 0, go => popUp.saveMePanel.SetActive(true))
            .On("CloseSaveMe", 0.3f, go => { popUp.saveMePanel.SetActive(false); popUp.OpenPopUp(); })
            .On("ToGameOver", 0, go => go.SendMessage("ToGameover"))
            .On("ToGameOver", 0.2f, go => go.SendMessage("ShowResult"))
            .On("ToGameOver", 0.3f, go => popUp.ShowGameOverPanel());
    }
}
