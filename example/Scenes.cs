/*
 * Registers each scene name with the method that builds it and provides the small helpers that the
 * builders share. The helpers nest: Label and Picture build on Ui, and Ui builds on Obj, so every
 * UI piece is a named, parented, optionally inactive object with a RectTransform. Add fills a new
 * component's fields through Engine.Set from alternating names and values. Every builder starts
 * with Common, which adds a camera and a scene loader.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes, built in code as the scene files would hold them: objects, components and their
/// inspector values. Art is a named blank placeholder.
/// </summary>
public static partial class Scenes
{
    public static void RegisterAll()
    {
        Engine.RegisterScene("Init", BuildInit);
        Engine.RegisterScene("Home", BuildHome);
        Engine.RegisterScene("MapChoose", BuildMapChoose);
        // GamePlay and EndlessBoss share BuildLevel and differ only by its endless flag.
        Engine.RegisterScene("GamePlay", () => BuildLevel(false));
        Engine.RegisterScene("EndlessBoss", () => BuildLevel(true));
    }

    // ---- helpers ----

    static GameObject Obj(string name, Transform parent = null, bool active = true, params Type[] components)
    {
        // The extra component types are added by the constructor itself.
        GameObject go = new GameObject(name, components);
        if (parent != null)
            go.transform.SetParent(parent);
        // The active flag is applied last, and prefabs and hidden panels pass false.
        go.SetActive(active);
        return go;
    }

    static GameObject Ui(string name, Transform parent, float x = 0, float y = 0, bool active = true)
    {
        // The RectTransform is given at creation, and the position is set locally, relative to the
        // parent.
        GameObject go = Obj(name, parent, active, typeof(RectTransform));
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static Text Label(string name, Transform parent, string text, float x = 0, float y = 0, bool active = true)
    {
        Text label = Ui(name, parent, x, y, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(string name, Transform parent, bool active = true)
    {
        Image image = Ui(name, parent, 0, 0, active).AddComponent<Image>();
        // Each picture gets its own sprite, named after the object.
        image.sprite = new Sprite(name);
        return image;
    }

    static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        T component = go.AddComponent<T>();
        // The fields come as name and value pairs, so ("offsetX", 1f, "offsetY", 0.8f) makes two
        // Set calls. Each name must be a string.
        for (int i = 0; i < fields.Length; i += 2)
            Engine.Set(component, (string)fields[i], fields[i + 1]);
        return component;
    }

    static bl_SceneLoader Common()
    {
        Obj("Main Camera").AddComponent<Camera>();
        // Only the loader is returned; the camera is left unreferenced.
        return Obj("SceneLoader").AddComponent<bl_SceneLoader>();
    }

    // ---- Init: the logo, then Home ----

    static void BuildInit()
    {
        Common();
        // The logo image is placed on a fresh canvas, and the title becomes its child.
        GameObject logo = Picture("Logo", Ui("Canvas", null).transform).gameObject;
        Label("Title", logo.transform, "GALAXY DEFENDER");
        Add<InitGame>(Obj("InitGame"), "logo", logo);
        Obj("GalaxyDataRemote").AddComponent<GalaxyDataRemote>();
        GameObject sound = Obj("GalaxySoundManager");
        sound.AddComponent<AudioSource>();
        // This builds one clip per SoundType member, in declaration order, each named after its
        // member.
        Add<GalaxySoundManager>(sound, "clips", Array.ConvertAll(Enum.GetNames(typeof(SoundType)), n => new AudioClip(n)));
    }

    // ---- Home ----

    static void BuildHome()
    {
        bl_SceneLoader loader = Common();
        Obj("FPSDisplay").AddComponent<FPSDisplay>();
        GameObject music = Obj("HomeMusic");
        // The music clip is set on the AudioSource before HomeMusicBackGround is added.
        music.AddComponent<AudioSource>().clip = new AudioClip("home_music");
        music.AddComponent<HomeMusicBackGround>();

        Transform canvas = Ui("Canvas", null).transform;
        Text title = Label("TextGalaxy", canvas, "GALAXY DEFENDER", -1500, 700);
        Text setting = Label("ButtonSetting", canvas, "Setting", -350, -1200);
        Text rate = Label("ButtonRate", canvas, "Rate", 0, -1200);
        Text leaderBoard = Label("ButtonLeaderBoard", canvas, "LeaderBoard", 350, -1200);
        // Story and Survival are children of ButtonStart, 100 above and 100 below it, so moving
        // buttonStart moves both of them.
        Transform start = Ui("ButtonStart", canvas).transform;
        Text story = Label("ButtonStory", start, "Story", 0, 100);
        Text survival = Label("ButtonSurvival", start, "Survival", 0, -100);
        // The quit pop-up starts hidden, with its Yes and No labels at x = -200 and 200.
        GameObject popUp = Ui("PopUpQuitGame", canvas, 0, 0, false);
        Label("TextQuit", popUp.transform, "Do you want to quit?");
        Label("ButtonYes", popUp.transform, "Yes", -200, -200);
        Label("ButtonNo", popUp.transform, "No", 200, -200);

        Add<HomeSceneController>(Obj("HomeController"),
            "textGalaxyTrans", title.transform, "settingButtonTrans", setting.transform, "rateButtonTrans", rate.transform,
            "leaderBoardButtonTrans", leaderBoard.transform, "buttonStoryTrans", story.transform,
            "buttonSurviralTrans", survival.transform, "buttonStart", start,
            "sceneLoader", loader,
            "panelPopUpQuitGame", popUp);
    }
}
