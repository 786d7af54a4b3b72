/*
 * Builds the main scene in code. It makes the player rig, a GameManager object carrying GameMgr,
 * SoundMgr and Guest_Manager, the menu canvas driven by one UI_TouchEvent, the settings page, the
 * ranking board and the popup system. Components are linked by setting serialized fields by name.
 * GameMgr gets the sound manager, the player and the touch handler; the touch handler gets each
 * menu panel and the ranking board. Popups are built next, then the café gets game, player and
 * ranking, and Cook.Register runs last, once these objects exist.
 */
using Lorvetix;
using Oculus.Interaction.HandGrab;
using Oculus.Interaction.Input;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.Scene;

namespace Host
{
    /// <summary>
    /// The main scene: the player rig, the GameManager (GameMgr, SoundMgr, Guest_Manager), the menu
    /// UI, settings, the popup system, the café upgrade, the study UI, the ranking board.
    /// </summary>
    public static class MainScene
    {
        public const string Name = "Main";

        public static void Build()
        {
            Add<UnityEngine.EventSystems.EventSystem>(Obj("EventSystem"));

            // The player's rig: eye camera with the fade, two hands.
            GameObject rig = Obj("Player");
            GameObject eye = Obj("CenterEyeAnchor", rig, 0, 1.6f, 0);
            eye.tag = "MainCamera";
            Add<OVRScreenFadeCustom>(eye);
            // Builds two hands: left at x -0.2, right at x 0.2. Each HandGrabInteractor's _hand is
            // the Hand on its own object.
            foreach (var (name, side, x) in new[] { ("LeftHand", Handedness.Left, -0.2f), ("RightHand", Handedness.Right, 0.2f) })
            {
                GameObject h = Obj(name, rig, x, 1.2f, 0.3f);
                var hand = Add<Hand>(h, ("Handedness", side));
                Add<HandGrabInteractor>(h, ("_hand", hand));
            }
            // MenuSpot stands 5 m back from the origin and PlaySpot at the origin. They go into
            // transPos in that order, menu first.
            Transform menuSpot = Obj("MenuSpot", (Transform)null, 0, 0, -5).transform;
            Transform playSpot = Obj("PlaySpot", (Transform)null, 0, 0, 0).transform;

            // GameManager
            GameObject gm = Obj("GameManager");
            GameMgr game = Add<GameMgr>(gm);
            SoundMgr sound = Add<SoundMgr>(gm);
            Add<Guest_Manager>(gm);
            // Each call makes a new child of GameManager with its own AudioSource, so the six
            // sources below are separate.
            AudioSource Src(string n) => Add<AudioSource>(Obj(n, gm));
            Set(sound, "audioSource", Src("Voice"));
            Set(sound, "audioEffect", Src("Effect"));
            Set(sound, "audioOneshotEffect", Src("OneShot"));
            Set(sound, "audioEffect2", Src("Effect2"));
            Set(sound, "audioEffect3", Src("Effect3"));
            Set(sound, "audioSourceBGM", Src("BGM"));
            Set(game, "soundMgr", sound);
            // The serialized voice lines (in Sound_Judge order) and music (in Sound_BGM order).
            Set(sound, "lstAudioSF", Arr(AudioClip.Create("Success", 1f), AudioClip.Create("Failure", 1f), AudioClip.Create("Result", 1f),
                AudioClip.Create("Explain", 1f), AudioClip.Create("Try", 1f)));
            Set(sound, "lstBgmClip", Arr(AudioClip.Create("Game", 60f), AudioClip.Create("Game2", 60f)));
            game.objCommonNextEffect = Obj("CommonNextEffect", gm, active: false);
            game.dishmanager = Add<DishManager>(gm);
            // The pot gauge is a Filled image, so its fill amount sets how much is drawn; it
            // starts hidden.
            Set(game, "imgPot", Add<Image>(Obj("PotGauge", gm, active: false), ("type", Image.Type.Filled)));

            // The study UI has no parent and starts hidden; its Timer Text is GameMgr's txtTimer.
            GameObject study = Obj("StudyUI", (Transform)null, active: false);
            Set(game, "objStudyUI", study);
            game.txtTimer = Add<Text>(Obj("Timer", study));

            GameObject gp = Obj("GamePlayer");
            var player = Add<Game_Player>(gp);
            player.objGameUI = Obj("GameUI", gp, active: false);
            Set(player, "txtScore", Label(player.objGameUI.transform, "Score"));
            player.txtTimer = Add<Text>(Obj("Timer", player.objGameUI));
            Set(game, "player", player);

            GameObject cafe = Obj("CafeUpgrade");
            var upgrade = Add<UI_CafeUpgrade>(cafe);
            // Four café levels, with only Cafe0 active at first.
            Set(upgrade, "objCafe", Arr(Obj("Cafe0", cafe), Obj("Cafe1", cafe, active: false), Obj("Cafe2", cafe, active: false), Obj("Cafe3", cafe, active: false)));

            // Ranking board
            GameObject rank = Obj("Ranking");
            var ranking = Add<RankingManager>(rank);
            ranking.objScreen = Obj("RankScreen", rank, active: false);
            Set(ranking, "txtExplain", Label(ranking.objScreen.transform, "Explain"));

            // Menu UI
            GameObject ui = Obj("Menu Canvas");
            var touch = Add<UI_TouchEvent>(Obj("UIManager"));
            GameObject menu = Obj("Menu", ui);
            // Each menu button passes an integer code to BtnEvent: Solo 0, Game 10, Setting 7,
            // Exit 8. Every Back button, and Save, sends 1.
            Btn(menu.transform, "Solo", touch, nameof(UI_TouchEvent.BtnEvent), 0, label: "학습");
            Btn(menu.transform, "Game", touch, nameof(UI_TouchEvent.BtnEvent), 10, label: "게임");
            Btn(menu.transform, "Setting", touch, nameof(UI_TouchEvent.BtnEvent), 7, label: "설정");
            Btn(menu.transform, "Exit", touch, nameof(UI_TouchEvent.BtnEvent), 8, label: "종료");
            GameObject solo = Obj("Solo", ui, active: false);
            // Seven recipe buttons pass their index 0 to 6 to OnSelectRecipe. The label is that
            // index cast to ThemaInfo, so an index with no named member shows as the number.
            for (int i = 0; i < 7; i++) Btn(solo.transform, "Recipe" + i, touch, nameof(UI_TouchEvent.OnSelectRecipe), i, label: ((ThemaInfo)i).ToString());
            Btn(solo.transform, "Back", touch, nameof(UI_TouchEvent.BtnEvent), 1, label: "뒤로");

            GameObject setting = Obj("Setting", ui, active: false);
            var uiSetting = Add<UI_Setting>(setting);
            GameObject pauseGroup = Obj("PauseUI", setting);
            // The group is keyed to Setting.PauseUI; its options are On then Off, in arrOption
            // order.
            var group = Add<BtnGroupToggle>(pauseGroup, ("sOptionValue", Setting.PauseUI));
            BtnToggle_Option Option(string n) => Add<BtnToggle_Option>(Obj(n, pauseGroup), ("parent", group));
            group.arrOption = Arr(Option("On"), Option("Off"));
            Set(uiSetting, "arrOption", Arr(group));
            Button save = Btn(setting.transform, "Save", uiSetting, nameof(UI_Setting.Save), label: "저장");
            // A second persistent listener makes Save also send code 1, as the Back button does,
            // after the listener Btn wired to UI_Setting.Save.
            save.onClick.AddPersistentListener(touch, nameof(UI_TouchEvent.BtnEvent), 1);
            Btn(setting.transform, "Back", touch, nameof(UI_TouchEvent.BtnEvent), 1, label: "뒤로");

            // CafeUI has no parent, starts hidden and becomes the touch handler's objGame.
            GameObject cafeUI = Obj("CafeUI", (Transform)null, active: false);
            Set(touch, "objUI", ui);
            Set(touch, "objMenu", menu);
            Set(touch, "objSolo", solo);
            Set(touch, "objSetting", setting);
            Set(touch, "objGame", cafeUI);
            touch.transPos = Arr(menuSpot, playSpot);
            Set(touch, "rankManager", ranking);
            Set(game, "uiMgr", touch);

            // Cafe.Build needs game, player and ranking already wired, so it runs after all the
            // wiring above.
            BuildPopups();
            Cafe.Build(game, player, ranking);
            Cook.Register();
        }

        /// <summary>The popup system: the pause popup and the confirmation popup prefab.</summary>
        static void BuildPopups()
        {
            GameObject sys = Obj("UISystem");
            // UISystemR reads the same input action asset as the launcher's LicenseMgr.
            var ui = Add<UISystemR>(sys, ("inputActionAsset", Program.Input));
            GameObject offset = Obj("Offset", sys);
            ui.canvasMesh = Obj("Mesh", offset, active: false);
            GameObject popups = Obj("Popups", offset);
            Set(ui, "tranParent", popups.transform);
            // Popups sit under Offset, so moving Offset moves the mesh and every popup together.
            ui.Offset = offset;

            GameObject pause = Obj("Pause", popups, active: false);
            ui.uiPause = pause;
            Label(pause.transform, "Title", "일시정지");
            Btn(pause.transform, "Resume", ui, nameof(UISystemR.ClosePopup), label: "계속하기");
            Btn(pause.transform, "MainMenu", ui, nameof(UISystemR.ShowMainPopup), label: "메인메뉴");
            Btn(pause.transform, "ExitAct", ui, nameof(UISystemR.ShowExitAct), label: "학습종료");
            Btn(pause.transform, "Quit", ui, nameof(UISystemR.ShowExitApp), label: "게임종료");

            // The builder is registered under UI/Popup_Select. The popup root starts inactive, and
            // the returned object is kept as pfbSelect.
            ui.pfbSelect = Prefab("UI/Popup_Select", () =>
            {
                GameObject p = Obj("Popup_Select", active: false);
                var mini = Add<UIMiniPopup>(p);
                Set(mini, "txtSubject", Label(p.transform, "Subject"));
                // Yes and No are made with no target method; arrButton holds Yes at index 0 and No
                // at index 1.
                Set(mini, "arrButton", Arr(Btn(p.transform, "Yes", label: "예"), Btn(p.transform, "No", label: "아니오")));
                return p;
            });
        }
    }
}
