/*
 * Exercises the launcher and main menu through the player's command script: the trial countdown
 * computed from a saved date, licence-key entry with or without the licence server process, serial
 * entry on the keypad, saving or dropping settings, and the pause menu opened by the system
 * button. Tests seed the prefs file with SetPrefs before Play and read it back with ReadPrefs
 * afterwards to see what the player stored.
 */
using System;
using Xunit;

/// <summary>Launch behind the trial, licence registration, settings, pause.</summary>
public class LauncherTests
{
    /// <summary>
    /// Presses Start and waits 3 s, enough for the menu to load.
    /// </summary>
    const string ToMenu = "click Start\nwait 3\n";

    [Fact]
    public void FirstLaunchStartsTheTrialAndStartLoadsTheMenu()
    {
        // With no prefs file yet, the first launch writes PauseUI 1, License 0 and today's date as
        // LCDate.
        using var run = new PlayerRun();
        string o = run.Play("show Launcher\n" + ToMenu + "show Menu Canvas\n");
        Assert.Contains("라이선스 정보(무료체험 7/7일)", PlayerRun.After(o, "show Launcher"));
        Assert.Contains("Setting", PlayerRun.After(o, "show Menu Canvas"));
        var prefs = run.ReadPrefs();
        Assert.Equal(1, prefs.GetProperty("PauseUI").GetInt32());
        Assert.Equal(0, prefs.GetProperty("License").GetInt32());
        Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), prefs.GetProperty("LCDate").GetString());
    }

    /// <summary>
    /// The date is saved daysAgo days back. At 3 days the launcher shows 4 of 7 days left; at 7 or
    /// more days Start is shown disabled and the menu has nothing active.
    /// </summary>
    [Theory]
    [InlineData(3, "(무료체험 4/7일)", false)]
    [InlineData(7, null, true)]
    [InlineData(10, null, true)]
    public void TrialDaysLeftCountFromTheSavedDate(int daysAgo, string shown, bool expired)
    {
        using var run = new PlayerRun();
        run.SetPrefs(new { PauseUI = 1, License = 0, LCDate = DateTime.Now.AddDays(-daysAgo).ToString("yyyy-MM-dd") });
        string o = run.Play("show Launcher\n" + ToMenu + "show Menu Canvas\n");
        string launcher = PlayerRun.After(o, "show Launcher");
        if (shown != null) Assert.Contains(shown, launcher);
        Assert.Equal(expired, launcher.Contains("Start (disabled)"));
        Assert.Equal(expired, PlayerRun.After(o, "show Menu Canvas").Contains("nothing active"));
    }

    /// <summary>
    /// Opens the licence panel, types 1 and 2, confirms, and waits 1 s for the answer before the
    /// popup is shown.
    /// </summary>
    const string TypeKey = "click License\nclick LicensePanel/KeyPad/1\nclick LicensePanel/KeyPad/2\nclick Confirm\nwait 1\nshow Popup\n";

    [Fact]
    public void RegistrationIsRefusedByTheLicenceServerAndTheFlagStaysOff()
    {
        using var run = new PlayerRun();
        // The server is started before Play so that its redirect address is already in Env when
        // the player launches. The finally block kills it even when an assertion fails.
        using var server = run.LicenseServer();
        try
        {
            // After OK and Close the launcher shows neither the panel nor the popup, and the
            // system button on the launcher quits the player.
            string o = run.Play(TypeKey + "click Popup/OK\nclick LicensePanel/Close\nshow Launcher\nkey System Popup/SystemButton\n");
            Assert.Contains("유효하지 않은 라이선스 키입니다.", PlayerRun.After(o, "show Popup"));
            Assert.DoesNotContain("LicensePanel", PlayerRun.After(o, "show Launcher"));
            Assert.DoesNotContain("Popup", PlayerRun.After(o, "show Launcher"));
            Assert.Contains("Application.Quit", o);
            Assert.Equal(0, run.ReadPrefs().GetProperty("License").GetInt32());
        }
        finally { server.Kill(); }
    }

    [Fact]
    public void RegistrationWithoutAServerSaysItCannotConnect()
    {
        using var run = new PlayerRun();
        // No server is started and no redirect is set, so the request cannot connect and License
        // stays 0.
        string o = run.Play(TypeKey);
        Assert.Contains("서버에 연결할 수 없습니다.", PlayerRun.After(o, "show Popup"));
        Assert.Equal(0, run.ReadPrefs().GetProperty("License").GetInt32());
    }

    [Fact]
    public void SerialFillsFourBoxesOfFourAndDelErasesTheLastDigit()
    {
        using var run = new PlayerRun();
        string keys = "click License\n";
        // Seventeen digits cycling 0 to 9 fill the boxes as 0123, 4567, 8901 and 2345; the
        // seventeenth digit, 6, has no room. Two DELs then leave Box3 as "23".
        for (int i = 0; i < 17; i++) keys += "click LicensePanel/KeyPad/" + (i % 10) + "\n";
        string o = run.Play(keys + "show Serial\nclick LicensePanel/KeyPad/DEL\nclick LicensePanel/KeyPad/DEL\nshow NoLicense/Serial\n");
        string full = PlayerRun.After(o, "show Serial");
        Assert.Contains("Box0 \"0123\"", full);
        Assert.Contains("Box3 \"2345\"", full);
        Assert.Contains("Box3 \"23\"", PlayerRun.After(o, "show NoLicense/Serial"));
    }

    [Fact]
    public void SettingsFlipThePauseOptionAndSaveWritesIt()
    {
        using var run = new PlayerRun();
        // PauseUI is switched On and shown, then switched Off and shown; "{on}" marks the selected
        // option. Save writes the choice and closes the panel.
        string o = run.Play(ToMenu + "click Menu/Setting\nclick Setting/PauseUI/On\nshow Setting/PauseUI\n" +
                            "click Setting/PauseUI/Off\nshow PauseUI\nclick Setting/Save\nshow Menu Canvas\n");
        Assert.Contains("On {on}", PlayerRun.After(o, "show Setting/PauseUI"));
        Assert.Contains("Off {on}", PlayerRun.After(o, "show PauseUI"));
        // Assumes the printed tree indents children by four spaces, so this text appears only
        // while the settings panel with its PauseUI child is open.
        Assert.DoesNotContain("Setting\n    PauseUI", PlayerRun.After(o, "show Menu Canvas"));
        Assert.Contains("Solo", PlayerRun.After(o, "show Menu Canvas"));
        Assert.Equal(0, run.ReadPrefs().GetProperty("PauseUI").GetInt32());
    }

    [Fact]
    public void BackLeavesTheSettingsUnsaved()
    {
        using var run = new PlayerRun();
        // Back closes the panel without writing, so the first launch's PauseUI 1 is left in place.
        string o = run.Play(ToMenu + "click Menu/Setting\nclick Setting/PauseUI/Off\nclick Setting/Back\nshow Menu Canvas\n");
        Assert.Contains("Solo", PlayerRun.After(o, "show Menu Canvas"));
        Assert.Equal(1, run.ReadPrefs().GetProperty("PauseUI").GetInt32());
    }

    /// <summary>
    /// Opens Recipe0 and waits 3 s so that play is under way before the system button is pressed.
    /// </summary>
    const string InPlay = ToMenu + "click Menu/Solo\nclick Solo/Recipe0\nwait 3\n";

    [Fact]
    public void SystemButtonPausesPlayAndTheMainMenuConfirmationReturns()
    {
        using var run = new PlayerRun();
        // First pause and resume, then pause again, choose the main menu and confirm; 7 s covers
        // the return to the menu.
        string o = run.Play(InPlay + "key System Popup/SystemButton\nshow UISystem\nclick Pause/Resume\nshow Offset\n" +
                            "key System Popup/SystemButton\nclick Pause/MainMenu\nshow Popups\nclick Popup_Select(Clone)/Yes\nwait 7\nshow Menu Canvas\n");
        string paused = PlayerRun.After(o, "show UISystem");
        // While paused, the player reports time scale 0 and paused sound.
        Assert.Contains("(paused: time scale 0, sound paused)", paused);
        Assert.Contains("Resume", paused);
        string resumed = PlayerRun.After(o, "show Offset");
        Assert.DoesNotContain("paused", resumed);
        Assert.DoesNotContain("Pause", resumed);
        Assert.Contains("메인메뉴로 이동하시겠습니까?", PlayerRun.After(o, "show Popups"));
        Assert.Contains("Solo", PlayerRun.After(o, "show Menu Canvas"));
    }

    [Fact]
    public void LeaveActivityConfirmationReturnsToTheLessonList()
    {
        using var run = new PlayerRun();
        // Leaving the activity returns to the recipe list rather than the top menu, so Recipe0 is
        // listed and Setting is not.
        string o = run.Play(InPlay + "key System Popup/SystemButton\nclick Pause/ExitAct\nshow Popups\nclick Popup_Select(Clone)/Yes\nwait 7\nshow Menu Canvas\n");
        Assert.Contains("학습활동을 종료하시겠습니까?", PlayerRun.After(o, "show Popups"));
        string menu = PlayerRun.After(o, "show Menu Canvas");
        Assert.Contains("Recipe0", menu);
        Assert.DoesNotContain("Setting", menu);
    }

    [Fact]
    public void SystemButtonDoesNotPauseWhenThePauseOptionIsOff()
    {
        using var run = new PlayerRun();
        // Seeds PauseUI 0 with a current licence date so that the trial is still open.
        run.SetPrefs(new { PauseUI = 0, License = 0, LCDate = DateTime.Now.ToString("yyyy-MM-dd") });
        string o = run.Play(InPlay + "key System Popup/SystemButton\nshow UISystem\n");
        Assert.DoesNotContain("Pause", PlayerRun.After(o, "show UISystem"));
    }

    [Fact]
    public void QuitConfirmationEndsThePlayer()
    {
        using var run = new PlayerRun();
        // Once the quit is confirmed the player exits before reading the next command, so "> show
        // UISystem" is never echoed.
        string o = run.Play(InPlay + "key System Popup/SystemButton\nclick Pause/Quit\nclick Popup_Select(Clone)/Yes\nshow UISystem\n");
        Assert.Contains("Application.Quit", o);
        Assert.DoesNotContain("> show UISystem", o);
    }
}
