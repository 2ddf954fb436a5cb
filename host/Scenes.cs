/*
 * Builds each scene's objects in code, adds their components and links the references between
 * them, as saved scenes would. Register hands each builder to PlayerLoop under its index. Menu
 * makes the canvas, the popups and the button panel, binds each button to a MainMenu,
 * LoadingScreen or PopUp method, then fills those scripts' fields. Tutorial makes the two
 * scrolling background pieces under the camera, the hero and the angel, and links the angel and
 * StickInTut to each other.
 */
using UnityEngine;
using UnityEngine.UI;
using static Build;

// The scenes the engine would load: 0 the menu, 1 the game (GameScene), 2 the tutorial.
public static class Scenes
{
    /// <summary>
    /// Index 1 must stay the game scene, because the tutorial's StickInTut loads level 1 when it
    /// ends.
    /// </summary>
    public static void Register()
    {
        PlayerLoop.Register(0, Menu);
        PlayerLoop.Register(1, GameScene.Make);
        PlayerLoop.Register(2, Tutorial);
    }

    static void Menu()
    {
        MainCamera(5);
        Sounds(Obj("SoundManager"));
        var canvas = Obj("Canvas").transform;
        var menu = Obj("Menu");
        var music = Add<AudioSource>(menu);
        var mainMenu = menu.AddComponent<MainMenu>();
        var loading = menu.AddComponent<LoadingScreen>();

        var (popUp, panels) = PopUps.Make(canvas, true, mainMenu.SwitchButtonMode);
        PopUps.Clips(popUp, panels);

        // Play is kept out of the others array, so btnMenu holds only the five other buttons.
        var buttonPanel = UI("ButtonPanel", canvas, false);
        Button("Play", buttonPanel.transform, loading.PlayGame);
        var others = new[]
        {
            Button("Story", buttonPanel.transform, loading.ShowStory),
            Button("Rate", buttonPanel.transform, mainMenu.RateGame),
            Button("Leaderboard", buttonPanel.transform, mainMenu.ShowLeaderBoard),
            Button("Shop", buttonPanel.transform, popUp.Shop),
            Button("Setting", buttonPanel.transform, popUp.Setting),
        };
        var loadingPanel = UI("LoadingPanel", canvas);
        Label("LoadingText", loadingPanel.transform, "Loading...");
        var bar = UI("LoadingBar", loadingPanel.transform);
        var story = UI("StoryPanel", canvas, false);
        Add<AudioSource>(story);
        Label("StoryText", story.transform, "Story");
        // The story panel's button starts the game through the same PlayGame as the menu's Play
        // button.
        Button("PlayStory", story.transform, loading.PlayGame);

        mainMenu.buttonPanel = buttonPanel;
        mainMenu.menuMusic = Clips("menuMusic", 2, 60);
        mainMenu.finger = Img("Finger", canvas, false).gameObject;
        mainMenu.leaderboard = Obj("LeaderBoard");
        Add<LeaderBoard>(mainMenu.leaderboard);
        // The knobs are looked up by name inside the SettingsPanel that PopUps.Make built, so
        // these names must match what it creates; Transform.Find gives null for a name it does not
        // find.
        var settings = popUp.transform.Find("SettingsPanel");
        RectTransform Knob(string name) => (RectTransform)settings.Find(name);
        Fields(mainMenu, new
        {
            rectTranSound = Knob("Sound"), rectTranMusic = Knob("Music"), rectTranMode = Knob("PlayMode"), btnMenu = others,
            colorTextPlayMode = settings.Find("ModeNotice").GetComponent<Text>(),
        });
        loading.loadingPanel = loadingPanel;
        loading.panelStory = story;
        Fields(loading, new { rectTranProgressBar = (RectTransform)bar.transform });
    }

    static void Tutorial()
    {
        // Orthographic size 3.6 gives a view 7.2 units high, the height given to each background
        // sprite.
        var camera = MainCamera(3.6f);
        var hashes = Add<HashIDs>(Obj("HashIDs"));
        for (int i = 0; i < 2; i++)
        {
            // Two pieces 20 units wide, at x 0 and 20, sit end to end as children of the camera.
            var piece = Obj("Background " + (i + 1), camera.transform, i * 20, 0);
            Sprite(piece, 20, 7.2f);
            Add<BGInTut>(piece, b => { b.speed = -2; b.offsetX = 20; });
        }
        var hero = Obj("Stick Hero", null, -2, -2);
        Add<Animator>(hero);
        Sprite(hero, 0.8f, 1.6f);
        // The angel begins inactive; StickInTut activates it after angelDelay.
        var angelObject = Obj("Angel", null, 0, 0, false);
        Add<Animator>(angelObject);
        Sprite(angelObject, 1, 1.5f);
        // The angel and StickInTut share one HashIDs and refer to each other; StickInTut then
        // waits for angel.angelState to reach IDLE.
        var angel = Add<AngelInTut>(angelObject, a =>
        {
            a.hash = hashes; a.heroTrans = hero.transform; a.cameraTrans = camera.transform;
            a.appearSpeed = 6; a.idleSpeed = 1; a.disappearSpeed = 8;
        });
        angel.stickInTut = Add<StickInTut>(hero, s => { s.angel = angel; s.hash = hashes; });
    }
}
