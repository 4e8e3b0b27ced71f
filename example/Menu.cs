using UnityEngine;

/// <summary>Scene 0, the menu, as the Unity scene file holds it.</summary>
public static class Menu
{
    public static void Build()
    {
        GameObject manager = Ui.Obj("SceneManager", null);

        // Canvas4: the character screen and its two help pages.
        GameObject canvas4 = Ui.Panel("Canvas4", manager.transform);
        CharaHelp help = canvas4.AddComponent<CharaHelp>();
        help.Help1 = Ui.Panel("Help1", canvas4.transform, false);
        help.Help2 = Ui.Panel("Help2", canvas4.transform, false);
        Ui.Txt("Text", help.Help1.transform, "Pick a character, then spend its stat points.");
        Ui.Txt("Text", help.Help2.transform, "Save keeps the points; Reset takes them back.");
        Ui.Btn("HelpButton", canvas4.transform, "?", help.HelpOpen);
        Ui.Btn("NextHelp", help.Help1.transform, "Next", help.NextHelp);
        Ui.Btn("CloseHelp", help.Help2.transform, "Close", help.CloseHelp);

        // Canvas5: coin and stardust upgrades, one panel shown at a time.
        GameObject canvas5 = Ui.Panel("Canvas5", manager.transform);
        UpgradeSwap swap = canvas5.AddComponent<UpgradeSwap>();
        swap.CoinUp = Ui.Panel("CoinUp", canvas5.transform);
        swap.StardustUp = Ui.Panel("StardustUp", canvas5.transform);
        Ui.Txt("Text", swap.CoinUp.transform, "Coin upgrades");
        Ui.Txt("Text", swap.StardustUp.transform, "Stardust upgrades");
        Ui.Btn("SwapButton", canvas5.transform, "Swap", swap.Swap);
    }
}
