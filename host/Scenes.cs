// The game's scenes, as Unity's editor would hold them: the objects that the scripts' fields and
// look-ups need, with the inspector's values and each button joined to the method it serves.
using System;
using UnityEngine;
using UnityEngine.UI;

static class Scenes
{
    public static void Register()
    {
        Player.Register("MainMenu", MainMenu);
        Player.Register("StageSelect", StageSelect);
        Player.Register("GameLevel", GameLevel);
        // Each Facebook example menu is a scene holding one object named after the menu. The
        // component type is found by its full name in the assembly that holds GameController.
        foreach (string menu in new[] { "AccessTokenMenu", "AppEvents", "AppLinks" })
            Player.Register(menu, () => Make(menu).AddComponent(typeof(GameController).Assembly.GetType("Facebook.Unity.Example." + menu)));
    }

    static GameObject Make(string name, Transform parent = null, params Type[] components)
    {
        var g = new GameObject(name, components);
        // Passing false keeps the object's local position instead of its world position. An object
        // with no parent stays a root of the scene.
        if (parent != null)
            g.transform.SetParent(parent, false);
        return g;
    }

    static GameObject Ui(string name, Transform parent, params Type[] components)
    {
        // The RectTransform is added first, then the listed components in order.
        GameObject g = Make(name, parent, typeof(RectTransform));
        foreach (Type t in components)
            g.AddComponent(t);
        return g;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Ui(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    static GameObject Button(string name, Transform parent, UnityEngine.Object target, string method, params object[] args)
    {
        GameObject g = Ui(name, parent, typeof(Button));
        // This stands in for the inspector's On Click entry: the target, the method's name and any
        // fixed arguments, as in Close calling SetActive(false) below.
        g.GetComponent<Button>().onClick.AddPersistentListener(target, method, args);
        return g;
    }

    // A prefab is an asset, not part of the scene.
    static GameObject Prefab(GameObject g)
    {
        // The object is taken out of the scene's roots, so the template itself is not in the
        // scene. The objects made from it appear as clones, such as "Block(Clone)", the names Host
        // looks for.
        Player.roots.Remove(g);
        return g;
    }

    static GameObject Panel(string name, Transform parent, params string[] texts)
    {
        GameObject g = Ui(name, parent);
        // Each text names a child label, which starts out empty. For example, Panel("BestScore",
        // canvas, "Number", "Text") gives BestScore the children Number and Text.
        foreach (string text in texts)
            Label(text, g.transform);
        return g;
    }

    static GameObject GoldCount(Transform canvas)
    {
        GameObject g = Panel("GoldCount", canvas, "Text");
        g.AddComponent<GoldCount>();
        return g;
    }

    /// <summary>
    /// All three game scenes get an AppButtons object and a root Canvas, so printed UI paths start
    /// with Canvas/.
    /// </summary>
    static Transform Canvas()
    {
        Make("AppButtons").AddComponent<AppButtons>();
        return Make("Canvas", null, typeof(RectTransform)).transform;
    }

    static void MainMenu()
    {
        Make("GameProperties").AddComponent<GameProperties>();
        Make("FrameRate").AddComponent<FrameRate>();
        Make("Title").AddComponent<AnimateTitle>();
        Make("Background").AddComponent<AnimateBackground>();
        Make("Store").AddComponent<ExampleWindowScript>();
        Transform canvas = Canvas();
        // The Share button calls ShareOnFacebook on a FacebookManager held by a separate root
        // object named Facebook.
        Button("Share", canvas, Make("Facebook").AddComponent<FacebookManager>(), "ShareOnFacebook");
        GameObject buy = Ui("Buy", canvas, typeof(Button), typeof(BuyMultiplier));
        // The listener's target sits on the button's own object.
        buy.GetComponent<Button>().onClick.AddPersistentListener(buy.GetComponent<BuyMultiplier>(), "buy");
        GoldCount(canvas);
    }

    static void StageSelect()
    {
        Transform canvas = Canvas();
        GoldCount(canvas);
        GameObject status = Panel("StatusBar", canvas);
        foreach (string counter in new[] { "StarCount", "FinishCount", "Unlocked" })
            Panel(counter, status.transform, "Text");
        status.AddComponent<StatusBar>();

        GameObject levels = Ui("Levels", canvas, typeof(StageUpdate));
        // Ten buttons, Level 0 to Level 9. StageUpdate later sets the LevelInfo each one points
        // to, and makes buttons beyond the stage's level count unpressable.
        for (int i = 0; i < 10; i++)
        {
            GameObject level = Ui("Level " + i, levels.transform, typeof(Button), typeof(LevelInfo), typeof(LevelButton));
            level.GetComponent<LevelButton>().info = level.GetComponent<LevelInfo>();
            level.GetComponent<Button>().onClick.AddPersistentListener(level.GetComponent<LevelButton>(), "startLevel");
        }
        // The list stays hidden until SetStage.openLevels loads a stage file and shows it.
        levels.SetActive(false);
        Make("LastStage").AddComponent<CheckLastStage>().levels = levels;

        GameObject stage = Prefab(Ui("StageButton", null, typeof(Button), typeof(SetStage)));
        stage.GetComponent<Button>().onClick.AddPersistentListener(stage.GetComponent<SetStage>(), "openLevels");
        // SetStage.openLevels reads class_level from this Stage child's LevelInfo.
        Ui("Stage", stage.transform, typeof(LevelInfo));
        Ui("Thumbnail", stage.transform, typeof(Image));
        CreateStageButtons stages = Ui("Stages", canvas, typeof(CreateStageButtons)).GetComponent<CreateStageButtons>();
        stages.stage_prefab = stage;
        stages.sprites = new[] { new Sprite(), new Sprite() };
        stages.levels = levels;
        stages.state_unlock = status;
    }

    /// <summary>
    /// The material names start with distinct letters R, G, B, W, Y and P, which are the colours
    /// Host.Board prints.
    /// </summary>
    static void GameLevel()
    {
        Transform canvas = Canvas();
        GameController game = Make("Board").AddComponent<GameController>();
        game.grid_block_asset = Prefab(Make("GridCell", null, typeof(MeshRenderer)));
        game.grid_sol_block_asset = Prefab(Make("SolutionCell", null, typeof(MeshRenderer)));
        game.squared_block_asset = Prefab(Make("Block", null, typeof(MeshRenderer), typeof(BoxCollider), typeof(DrawSquared)));
        game.red_material = new Material { name = "Red" };
        game.green_material = new Material { name = "Green" };
        game.blue_material = new Material { name = "Blue" };
        game.white_material = new Material { name = "White" };
        game.yellow_material = new Material { name = "Yellow" };
        game.purple_material = new Material { name = "Purple" };

        game.level_display = Panel("Level", canvas, "Number");
        game.best_score = Panel("BestScore", canvas, "Number", "Text");
        // The Text child is found by the name Panel gave it.
        game.best_score.transform.FindChild("Text").GetComponent<Text>().text = "Best";
        Ui("Gold", game.best_score.transform, typeof(Image));
        Ui("Silver", game.best_score.transform, typeof(Image));
        game.turns_to_star = Panel("TurnsToGold", canvas, "Number", "Text");
        Ui("Gold", game.turns_to_star.transform, typeof(Image));
        game.turns_elapsed_value = Label("MovesLeft", canvas);
        game.tutorial_screen = Panel("Tutorial", canvas, "Message");
        game.reset_button = Button("Reset", canvas, game, "Reset");
        game.undo_button = Button("Undo", canvas, game, "Undo");
        // UndoButton and HintButton look up a child named Cost each time they are called, so the
        // label can be added after the component.
        game.undo_button.AddComponent<UndoButton>();
        Label("Cost", game.undo_button.transform);
        game.hint_button = Button("Hint", canvas, game, "Hint");
        game.hint_button.AddComponent<HintButton>();
        Label("Cost", game.hint_button.transform);
        game.gold_count = GoldCount(canvas);
        game.no_coins = Panel("NoCoins", canvas, "Text");
        game.no_coins.transform.FindChild("Text").GetComponent<Text>().text = "Not enough gold";
        Button("Close", game.no_coins.transform, game.no_coins, "SetActive", false);
        game.no_coins.SetActive(false);

        FinishScreen finish = Ui("Finish", canvas, typeof(FinishScreen)).GetComponent<FinishScreen>();
        finish.finish_screen = Panel("Panel", finish.transform, "Acknowledge", "Tip");
        finish.finish_screen.AddComponent<Image>();
        finish.gold = Ui("Gold", finish.finish_screen.transform, typeof(Image));
        finish.silver = Ui("Silver", finish.finish_screen.transform, typeof(Image));
        finish.win = Panel("Win", finish.finish_screen.transform, "Text");
        // Next and Retry both call the board's GameController: finishLevelWon and Reset.
        finish.next_button = Button("Next", finish.transform, game, "finishLevelWon");
        Label("Text", finish.next_button.transform);
        finish.retry_button = Button("Retry", finish.transform, game, "Reset");
        Label("Text", finish.retry_button.transform, "Retry");
        // The finish screen and the board share one GoldCount object.
        finish.gold_count = game.gold_count;
        game.finish = finish.gameObject;
    }
}
