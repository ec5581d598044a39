// Does Unity's part of loading a scene: builds in code the objects that the scripts expect, with
// the names the code finds and the public fields set as the inspector would. The skybox materials
// and theme sprites are blank placeholders with names.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Built once by the Player constructor. Menus start inactive and prefabs sit under Prefabs, so
/// nothing shows until a script activates a menu, or until Tester does so in a tester scene.
/// </summary>
public class Scene
{
    /// <summary>
    /// Eighteen words, one for each name button. NameMenu pairs WORDS[i] with AddWord i and fills
    /// Word0 to Word17 from the labels. A shorter list throws on labels[17], and a longer one
    /// throws on addWords[18].
    /// </summary>
    static readonly string[] WORDS = { "The", "Quiet", "Blue", "Room", "Of", "Old", "Stories", "Red", "Study",
        "Little", "Reading", "Nook", "Green", "Garden", "Night", "Library", "Warm", "Corner" };

    // Prefabs sit under this inactive holder, so they never wake themselves.
    public readonly GameObject Prefabs;
    /// <summary>
    /// Every menu made by Menu, in the order it was built. In the main scene that is IntroMenu,
    /// LibraryMenu, ThemeMenu, MusicMenu, OptionsMenu, MainMenu, BookMenu, NameMenu, and
    /// Player.Look shows the first one that is active in the hierarchy.
    /// </summary>
    public readonly List<GameObject> Menus = new List<GameObject>();

    // name is "main" or the name of a tester component: that menu with the tester wired to it.
    public Scene(string name)
    {
        // Player.Call also skips any component whose root transform is this holder, so a command
        // never reaches a script on a prefab.
        Prefabs = new GameObject("Prefabs");
        Prefabs.SetActive(false);
        // Each tester name builds only its own menu, shows it, and adds a GameObject named after
        // the tester with the controller set on it. For example, "BookTester" builds
        // BookMenu(null), whose Save room button gets no listener.
        switch (name)
        {
            case "main":
                BuildMain();
                break;
            case "BookTester":
                BookController books = BookMenu(null);
                Tester<BookTester>(books).BookController = books;
                break;
            case "LibraryTester":
                LibraryController libraries = LibraryMenu();
                Tester<LibraryTester>(libraries).LibraryController = libraries;
                break;
            case "MenuTester":
                MenuController menu = MainMenu();
                Tester<MenuTester>(menu).menu = menu;
                break;
            case "MusicMenuTester":
                MusicController musics = MusicMenu();
                Tester<MusicMenuTester>(musics).MusicController = musics;
                break;
            case "ThemeMenuTester":
                ThemeController themes = ThemeMenu();
                Tester<ThemeMenuTester>(themes).ThemeController = themes;
                break;
            default:
                // This throws inside the Player constructor, which Main does not catch, so the
                // program stops before it reads any command.
                throw new System.ArgumentException("No scene named " + name);
        }
    }

    /// <summary>
    /// Sets the fields that the inspector would set on Game and UIStateManager. The two eye anchors
    /// are children of the camera object, each with its own Skybox. Theme 0 is Study and theme 1 is
    /// Library.
    /// </summary>
    void BuildMain()
    {
        GameObject camera = new GameObject("Camera");
        camera.AddComponent<Camera>();
        Skybox leftEye = Child(camera, "LeftEyeAnchor").AddComponent<Skybox>();
        Skybox rightEye = Child(camera, "RightEyeAnchor").AddComponent<Skybox>();

        GameObject gameObject = new GameObject("Game");
        Game game = gameObject.AddComponent<Game>();
        gameObject.AddComponent<MusicPlayer>();
        gameObject.AddComponent<OculusSettings>();

        UIStateManager ui = new GameObject("UI").AddComponent<UIStateManager>();
        game.m_uiStateManager = ui;
        ui.m_mainGame = game;
        ui.m_cameraLeftSkybox = leftEye;
        ui.m_cameraRightSkybox = rightEye;
        ui.m_cameraEyeLeft = leftEye.transform;
        ui.m_cameraEyeRight = rightEye.transform;
        ui.m_theme0SkyboxLeft = new Material { name = "StudySkyboxLeft" };
        ui.m_theme0SkyboxRight = new Material { name = "StudySkyboxRight" };
        ui.m_theme1SkyboxLeft = new Material { name = "LibrarySkyboxLeft" };
        ui.m_theme1SkyboxRight = new Material { name = "LibrarySkyboxRight" };
        ui.m_theme0Sprite = new Sprite { name = "StudyPreview" };
        ui.m_theme1Sprite = new Sprite { name = "LibraryPreview" };

        // Each builder adds its menu to Menus as it runs, so this sequence fixes their order
        // there. Only BookMenu receives ui, so that its Save room button can call
        // Callback_SaveLibrary.
        ui.m_introMenu = Menu("IntroMenu", "Welcome. Make a reading room to begin.");
        ui.m_libraryMenu = LibraryMenu().gameObject;
        ui.m_themeMenu = ThemeMenu().gameObject;
        ui.m_musicMenu = MusicMenu().gameObject;
        ui.m_optionsMenu = OptionsMenu();
        ui.m_mainMenu = MainMenu().gameObject;
        ui.m_bookMenu = BookMenu(ui).gameObject;
        ui.m_nameMenu = NameMenu();

        // Both prefabs are registered in Resources, so Resources.Load with the same name returns
        // them. The MeshRenderer is the Renderer whose enabled flag Player.Look reports as shown
        // or hidden.
        GameObject book = Prefab("prefab_book");
        book.AddComponent<Book>();
        book.AddComponent<MeshRenderer>();
        Resources.Register("prefab_book", book);
        GameObject bookText = Prefab("prefab_bookText");
        bookText.AddComponent<TextMesh>();
        Resources.Register("prefab_bookText", bookText);
    }

    /// <summary>
    /// Activates the controller's menu, which Menu built inactive. It then adds the tester on a new
    /// top-level GameObject named after T and returns the tester, so the caller can set its
    /// controller field.
    /// </summary>
    T Tester<T>(Component menu) where T : MonoBehaviour
    {
        menu.gameObject.SetActive(true);
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }

    LibraryController LibraryMenu()
    {
        // LibraryButton carries the three labels of the item, and DeleteButton gets no listener
        // here.
        GameObject item = Prefab("LibraryItem");
        GameObject open = Child(item, "LibraryButton");
        open.AddComponent<Button>();
        Label(open, "LibraryNameText", string.Empty);
        Label(open, "NumBooksText", string.Empty);
        Label(open, "MusicNameText", string.Empty);
        Button(item, "DeleteButton", "Delete", null);
        // Two slots, LibraryPanel0 and LibraryPanel1.
        GameObject holder = Holder("LibraryHolder", "LibraryPanel", 2);
        holder.AddComponent<LibraryHolder>().LibraryPrefab = item.AddComponent<LibraryItem>();

        LibraryController controller = Menu("LibraryMenu", "Your reading rooms").AddComponent<LibraryController>();
        controller.LibraryHolderPrefab = holder.GetComponent<LibraryHolder>();
        Arrows(controller.gameObject, controller.OnClickLeft, controller.OnClickRight);
        return controller;
    }

    ThemeController ThemeMenu()
    {
        // Three slots, ThemePanel0 to ThemePanel2.
        GameObject holder = Holder("ThemeHolder", "ThemePanel", 3);
        holder.AddComponent<ThemeHolder>().themePrefab = PreviewItem("ThemeItem").AddComponent<ThemeItem>();
        ThemeController controller = Menu("ThemeMenu", "Choose a theme").AddComponent<ThemeController>();
        controller.ThemeHolderPrefab = holder.GetComponent<ThemeHolder>();
        Arrows(controller.gameObject, controller.OnClickLeft, controller.OnClickRight);
        return controller;
    }

    MusicController MusicMenu()
    {
        GameObject holder = Holder("MusicHolder", "MusicPanel", 3);
        holder.AddComponent<MusicHolder>().musicPrefab = PreviewItem("MusicItem").AddComponent<MusicItem>();
        MusicController controller = Menu("MusicMenu", "Choose music").AddComponent<MusicController>();
        controller.MusicHolderPrefab = holder.GetComponent<MusicHolder>();
        Arrows(controller.gameObject, controller.OnClickLeft, controller.OnClickRight);
        Button(controller.gameObject, "NoneButton", "None", controller.SelectNone);
        return controller;
    }

    GameObject OptionsMenu()
    {
        GameObject menu = Menu("OptionsMenu", "Options");
        Selector(menu, "SizeSelector").AddComponent<SizeSelectorController>();
        Selector(menu, "PosSelector").AddComponent<PosSelectorController>();
        Selector(menu, "MusicSelector").AddComponent<MusicSelectorController>();
        return menu;
    }

    MenuController MainMenu()
    {
        GameObject tile = BookTile("BookItem");
        // Four slots, BookPanel0 to BookPanel3.
        GameObject holder = Holder("BookHolder", "BookPanel", 4);
        holder.AddComponent<BookHolder>().bookPrefab = tile.AddComponent<BookItem>();
        GameObject menu = Menu("MainMenu", "Books in this room");
        // No CanvasGroup sits beside this Animator, so Player.IsSelected reads its Visible bool
        // for the arrow buttons directly under the menu. They show "(selected)" exactly when that
        // bool is true.
        menu.AddComponent<Animator>();
        MenuController controller = menu.AddComponent<MenuController>();
        controller.bookHolderPrefab = holder.GetComponent<BookHolder>();
        Arrows(menu, controller.OnClickLeft, controller.OnClickRight);
        return controller;
    }

    // ui is null in a tester scene, where the next button does nothing.
    BookController BookMenu(UIStateManager ui)
    {
        // One tile prefab serves all three page sizes, which differ only in slot count: 18, 8 and
        // 3 books per page.
        BookItem2 tile = BookTile("BookItem2").AddComponent<BookItem2>();
        BookController controller = Menu("BookMenu", "Choose books").AddComponent<BookController>();
        controller.SmallBookHolderPrefab = BookPage("SmallBookHolder", 18, tile);
        controller.MediumBookHolderPrefab = BookPage("MediumBookHolder", 8, tile);
        controller.BigBookHolderPrefab = BookPage("BigBookHolder", 3, tile);
        // Starts empty. Player.Show prints a Text only when its text is not empty.
        controller.m_errorText = Label(controller.gameObject, "ErrorText", string.Empty);
        GameObject menu = controller.gameObject;
        Arrows(menu, controller.OnClickLeft, controller.OnClickRight);
        Button(menu, "SmallButton", "Small", controller.SwitchToSmallBooks);
        Button(menu, "MediumButton", "Medium", controller.SwitchToMediumBooks);
        Button(menu, "BigButton", "Big", controller.SwitchToBigBooks);
        Button(menu, "SelectAllButton", "Select all", controller.SelectAllBooks);
        // The cast gives the conditional a type, since a method group alone has none. With ui null
        // the listener is null, and Button adds none.
        controller.nextMenuButton = Button(menu, "NextMenuButton", "Save room", ui ? (UnityAction)ui.Callback_SaveLibrary : null).gameObject;
        // Built inactive, so Player.Show lists it only after a script activates it.
        controller.nextMenuButton.SetActive(false);
        return controller;
    }

    GameObject NameMenu()
    {
        GameObject menu = Menu("NameMenu", "Name the room");
        GameObject panel = Child(menu, "NamePanel");
        NameController names = panel.AddComponent<NameController>();
        names.MainText = Label(panel, "MainText", string.Empty);
        UnityAction[] addWords = { names.AddWord0, names.AddWord1, names.AddWord2, names.AddWord3, names.AddWord4,
            names.AddWord5, names.AddWord6, names.AddWord7, names.AddWord8, names.AddWord9, names.AddWord10,
            names.AddWord11, names.AddWord12, names.AddWord13, names.AddWord14, names.AddWord15, names.AddWord16,
            names.AddWord17 };
        Text[] labels = new Text[WORDS.Length];
        for (int i = 0; i < WORDS.Length; i++)
        {
            // Find("Label") relies on Button making a child named Label whenever the text is not
            // null, which holds for every word.
            labels[i] = Button(panel, "Word" + i, WORDS[i], addWords[i]).transform.Find("Label").GetComponent<Text>();
        }
        // Word i gets the label of the button that calls AddWord i.
        names.Word0 = labels[0]; names.Word1 = labels[1]; names.Word2 = labels[2]; names.Word3 = labels[3];
        names.Word4 = labels[4]; names.Word5 = labels[5]; names.Word6 = labels[6]; names.Word7 = labels[7];
        names.Word8 = labels[8]; names.Word9 = labels[9]; names.Word10 = labels[10]; names.Word11 = labels[11];
        names.Word12 = labels[12]; names.Word13 = labels[13]; names.Word14 = labels[14]; names.Word15 = labels[15];
        names.Word16 = labels[16]; names.Word17 = labels[17];
        return menu;
    }

    /// <summary>
    /// The Title label is the menu's first child, so Player.Show prints the title before anything
    /// else in the menu.
    /// </summary>
    GameObject Menu(string name, string title)
    {
        GameObject menu = new GameObject(name);
        menu.SetActive(false);
        Label(menu, "Title", title);
        Menus.Add(menu);
        return menu;
    }

    static void Arrows(GameObject menu, UnityAction left, UnityAction right)
    {
        Button(menu, "PreviousPageButton", "<", left);
        Button(menu, "NextPageButton", ">", right);
    }

    static GameObject Selector(GameObject menu, string name)
    {
        GameObject selector = Child(menu, name);
        selector.AddComponent<Animator>();
        return selector;
    }

    GameObject Prefab(string name)
    {
        // A child of the inactive Prefabs holder, so it and everything under it stay inactive in
        // the hierarchy.
        return Child(Prefabs, name);
    }

    // A page prefab: its slots, and the CanvasGroup and Animator that the controllers switch.
    GameObject Holder(string name, string slot, int slots)
    {
        GameObject holder = Prefab(name);
        holder.AddComponent<CanvasGroup>();
        holder.AddComponent<Animator>();
        // Each slot's name is the slot argument with its index appended: Holder("BookHolder",
        // "BookPanel", 4) makes BookPanel0 to BookPanel3.
        for (int i = 0; i < slots; i++)
        {
            Child(holder, slot + i);
        }
        return holder;
    }

    BookHolder2 BookPage(string name, int slots, BookItem2 tile)
    {
        BookHolder2 page = Holder(name, "BookPanel", slots).AddComponent<BookHolder2>();
        page.bookPrefab = tile;
        return page;
    }

    GameObject BookTile(string name)
    {
        // The tile itself is the Button, so Player.Show prints it as one numbered line built from
        // its non-empty texts. For example, title "T" and author "A" give "[1] T A". Its Animator,
        // with no CanvasGroup beside it, is the one IsSelected reads.
        GameObject tile = Prefab(name);
        tile.AddComponent<Button>();
        tile.AddComponent<Animator>();
        Child(tile, "CoverImage").AddComponent<Image>();
        Label(tile, "TitleText", string.Empty);
        Label(tile, "AuthorText", string.Empty);
        return tile;
    }

    GameObject PreviewItem(string name)
    {
        GameObject item = Prefab(name);
        item.AddComponent<Animator>();
        Child(item, "PreviewImage").AddComponent<Image>();
        Label(item, "Name", string.Empty);
        Label(item, "Description", string.Empty);
        // Here the Button is a child with no text under it, so Player.Show lists it by name as
        // BackingButton, after the item's Name and Description lines when they are set. IsSelected
        // walks up from it to the item's Animator.
        Child(item, "BackingButton").AddComponent<Button>();
        return item;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    static Text Label(GameObject parent, string name, string text)
    {
        Text label = Child(parent, name).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Only a non-null text gets a Label child, and only a non-null onClick is added as a listener.
    /// </summary>
    static Button Button(GameObject parent, string name, string text, UnityAction onClick)
    {
        GameObject child = Child(parent, name);
        Button button = child.AddComponent<Button>();
        if (text != null) Label(child, "Label", text);
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }
}
