// The menu scene "01_menu" with the whole interface (InputManager, InterfaceAPvDZ and one IF_Menu per menu in use,
// kept across scenes), and the briefing, intro and final scenes. Buttons are named for what they do.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static Material _ui, _font;
	static Rect[] _cells;

	static Rect[] Cells()
	{
		if (_cells == null)
		{
			_cells = new Rect[64];
			for (int i = 0; i < 64; i++) _cells[i] = new Rect(i % 8 * 32, i / 8 * 32, 32, 32);
		}
		return _cells;
	}

	// a menu of the interface
	static IF_Menu Menu(Transform ui, IF_MENU_ID id)
	{
		IF_Menu menu = Make("menu_" + id, ui, typeof(IF_Menu)).GetComponent<IF_Menu>();
		menu.id = id;
		return menu;
	}

	static T Element<T>(Component parent, string name, float x, float y, float w, float h) where T : IF_ElementSized
	{
		T e = Make(name, parent.transform, typeof(T)).GetComponent<T>();
		e.position = new Vector2(x, y);
		e.size = new Vector2(w, h);
		if (e is IF_ElementVisible) ((IF_ElementVisible)(object)e).material = e is IF_Text ? _font : _ui;
		if (e is IF_ImageMulti1x1) ((IF_ImageMulti1x1)(object)e).rect = Cells();
		if (e is IF_Image1x1) ((IF_Image1x1)(object)e).rect = Cells()[0];
		return e;
	}

	// a button: its action and value go to IF_Interface.Click, then the menu it opens
	static IF_ButtonColor1x1 Button(Component parent, string name, IF_ACTION action, int value, IF_MENU_ID target, float x, float y)
	{
		IF_ButtonColor1x1 b = Element<IF_ButtonColor1x1>(parent, name, x, y, 180, 50);
		b.action = action;
		b.value = value;
		b.menuID = target;
		return b;
	}

	static IF_Text Text(Component parent, string name, TEXT_ID id, string text, float x, float y)
	{
		IF_Text t = Element<IF_Text>(parent, name, x, y, 400, 40);
		t.textID = id;
		t.text = text;
		return t;
	}

	static IF_Text[] Texts(Component parent, string name, int count, float x, float y)
	{
		IF_Text[] res = new IF_Text[count];
		for (int i = 0; i < count; i++) res[i] = Text(parent, name + i, TEXT_ID.NO, "", x, y + 40 * i);
		return res;
	}

	static HintBack Hint(Component parent, string name, float x, float y)
	{
		HintBack h = Element<HintBack>(parent, name, x, y, 300, 100);
		h.text = Text(h, "text", TEXT_ID.NO, "", 0, 0);
		h.arrow = Element<IF_Image1x1>(h, "arrow", 0, 60, 30, 30);
		h.all = Element<IF_Image3x3Hole>(h, "all", 0, 0, 300, 100);
		h.hole = Element<IF_Image3x3>(h, "hole", 0, 0, 100, 100);
		return h;
	}

	static void BuildMenu()
	{
		_ui = Mat("atlas_buttons");
		_font = Mat("font");
		GameObject manager = Make("InputManager", null, typeof(Camera), typeof(AudioSource), typeof(RetinaResource), typeof(InputManager));
		RetinaResource retina = manager.GetComponent<RetinaResource>();
		retina.list = new RetinaResourceItem[8];
		// Only atlas 0 uses the material from Mat, which carries a blank texture; the seven other
		// atlas materials are bare, with no texture set, and only their texture names are listed.
		for (int i = 0; i < 8; i++) retina.list[i] = new RetinaResourceItem { mat = i == 0 ? _ui : new Material(Shader.Find("Unlit/Transparent")) { name = "atlas" + i }, textureNames = new string[] { "atlas" + i, "atlas" + i + "_hd" } };
		// The font_asia material, like atlases 1 to 7, is a bare material with no texture set,
		// while the second entry is the shared font material from Mat.
		retina.fontMaterials = new Material[] { new Material(Shader.Find("Unlit/Transparent")) { name = "font_asia" }, _font };
		retina.fontTextureNames = new string[] { "font", "font_hd", "font_asia" };
		GameObject ui = Make("Interface", manager.transform, typeof(InterfaceAPvDZ));
		InterfaceAPvDZ iface = ui.GetComponent<InterfaceAPvDZ>();
		manager.GetComponent<InputManager>()._interface = iface;
		manager.GetComponent<InputManager>().retinaResource = retina;
		iface.clickSound = Clips("click", 3);
		iface.clickSource = manager.GetComponent<AudioSource>();
		Transform t = ui.transform;
		List<IF_Text> coins = new List<IF_Text>();
		List<IF_ImageMulti1x1> soundIcons = new List<IF_ImageMulti1x1>();

		Menu(t, IF_MENU_ID.BLOCK);
		Text(Menu(t, IF_MENU_ID.LOADING_GAME), "loading", TEXT_ID.PROC_WAIT, "", 0, 0);

		IF_Menu main = Menu(t, IF_MENU_ID.MAIN_MENU);
		Button(main, "sunflower", IF_ACTION.MENU_BGRND, 0, IF_MENU_ID.MAIN_MENU, -350, 0).size = new Vector2(150, 150);
		Text(Button(main, "play", IF_ACTION.MENU_SELECT, 0, IF_MENU_ID.MAP, 0, -150), "label", TEXT_ID.PLAY_BUTTON, "", 0, 0);
		Text(Button(main, "achievements", IF_ACTION.MENU_SELECT, 1, IF_MENU_ID.ACHIEVEMENTS, 0, -90), "label", TEXT_ID.ACHIEV_HEADER, "", 0, 0);
		Text(Button(main, "shop", IF_ACTION.SHOP_BUTTON, 0, IF_MENU_ID.SHOP, 0, -30), "label", TEXT_ID.SHOP_HEADER, "", 0, 0);
		Text(Button(main, "credits", IF_ACTION.MENU_SELECT, 3, IF_MENU_ID.CREDITS, 0, 30), "label", TEXT_ID.CREDITS_HEADER, "", 0, 0);
		Button(main, "gift", IF_ACTION.MENU_SELECT, 4, IF_MENU_ID.MAIN_GIFT, 0, 90);
		Button(main, "settings", IF_ACTION.SHOW_SETTINGS, 0, IF_MENU_ID.SETINGS, 300, 250);
		soundIcons.Add(Element<IF_ImageMulti1x1>(Button(main, "sound", IF_ACTION.SOUND_BUTTON, 0, IF_MENU_ID.MAIN_MENU, -300, 250), "icon", 0, 0, 40, 40));
		Button(main, "exit", IF_ACTION.EXIT, 0, IF_MENU_ID.MAIN_MENU, 300, 310).ESC = true;
		coins.Add(Text(main, "coins", TEXT_ID.NO, "", 300, -300));

		IF_Menu settings = Menu(t, IF_MENU_ID.SETINGS);
		soundIcons.Add(Element<IF_ImageMulti1x1>(Button(settings, "sound", IF_ACTION.SOUND_BUTTON, 0, IF_MENU_ID.SETINGS, 0, -60), "icon", 0, 0, 40, 40));
		Button(settings, "restore", IF_ACTION.SELECT_BUY_OR_RESTORE, 1, IF_MENU_ID.NO, 0, 0);
		Button(settings, "back", IF_ACTION.NONE, 0, IF_MENU_ID.MAIN_MENU, 0, 250).ESC = true;

		IF_Menu credits = Menu(t, IF_MENU_ID.CREDITS);
		Text(credits, "header", TEXT_ID.CREDITS_HEADER, "", 0, -250);
		Button(credits, "back", IF_ACTION.NONE, 0, IF_MENU_ID.MAIN_MENU, 0, 250).ESC = true;

		IF_Menu gift = Menu(t, IF_MENU_ID.MAIN_GIFT);
		Text(gift, "header", TEXT_ID.REWARD, "", 0, -250);
		Button(gift, "back", IF_ACTION.NONE, 0, IF_MENU_ID.MAIN_MENU, 0, 250).ESC = true;

		// the location map: three locations and the final one, paged by swipes
		IF_Menu map = Menu(t, IF_MENU_ID.MAP);
		IF_ContainerLocation locations = Element<IF_ContainerLocation>(map, "locations", 0, 0, 1024, 400);
		locations.locationButtons = new IF_ButtonColor1x1[3];
		locations.locationLocks = new IF_ImageMulti1x1[3];
		locations.captionNumber = new IF_Text[4];
		locations.points = new IF_Image1x1[4];
		for (int i = 0; i < 4; i++)
		{
			IF_Image1x1 page = Element<IF_Image1x1>(locations, "page" + (i + 1), 512 * i, 0, 300, 300);
			locations.captionNumber[i] = Text(page, "progress", TEXT_ID.NO, "", 0, 120);
			locations.points[i] = Element<IF_Image1x1>(map, "point" + (i + 1), -60 + 40 * i, 220, 20, 20);
			if (i == 3) continue;
			locations.locationButtons[i] = Button(page, "location" + (i + 1), IF_ACTION.MAPSCREEN_PRESS, i, IF_MENU_ID.LOADING_GAME, 0, 0);
			locations.locationButtons[i].size = new Vector2(250, 200);
			locations.locationLocks[i] = Element<IF_ImageMulti1x1>(page, "lock", 0, 0, 60, 60);
		}
		Button(map, "back", IF_ACTION.NONE, 0, IF_MENU_ID.MAIN_MENU, -400, 300).ESC = true;
		Button(map, "shop", IF_ACTION.SHOP_BUTTON, 0, IF_MENU_ID.SHOP, 400, 300);

		// achievements: the list clones its template button in CONST.ACHIEVEMENT_ORDER
		IF_Menu achievements = Menu(t, IF_MENU_ID.ACHIEVEMENTS);
		// hung from the top of a frame 3.34 high, as the shop's lists
		IF_ContainerAchievement list = Element<IF_ContainerAchievement>(achievements, "list", 0, 0, 700, 334);
		IF_ButtonAchievement template = Element<IF_ButtonAchievement>(list, "achievement", 0, 0, 650, 140);
		template.anchor = IF_ANCHOR.UpperCenter;
		template.menuID = IF_MENU_ID.NO;	// a tap expands it in the same menu
		template.inactiveRect = Cells()[1];
		template.progress = Element<IF_Circle>(template, "progress", -280, 0, 60, 60);
		template.icon = Element<IF_ImageMulti1x1>(template, "icon", -280, 0, 60, 60);
		template.caption = Text(template, "caption", TEXT_ID.NO, "", 0, -20);
		template.description = Text(template, "description", TEXT_ID.NO, "", 0, 20);
		template.fButton = Button(template, "facebook", IF_ACTION.FACEBOOK_BUTTON, 0, IF_MENU_ID.ACHIEVEMENTS, 200, 60);
		template.tButton = Button(template, "twitter", IF_ACTION.TWITTER_BUTTON, 0, IF_MENU_ID.ACHIEVEMENTS, 260, 60);
		template.fButton.size = template.tButton.size = new Vector2(50, 40);
		template.fCheck = Element<IF_ImageMulti1x1>(template, "fcheck", 200, 60, 20, 20);
		template.tCheck = Element<IF_ImageMulti1x1>(template, "tcheck", 260, 60, 20, 20);
		template.arrow = Element<IF_ImageMulti1x1>(template, "arrow", 300, 0, 20, 20);
		list.list = new IF_ButtonAchievement[] { template };
		list.pos = Element<IF_Image1x1>(achievements, "scroller", 340, 0, 10, 40).transform;
		iface.achievementContainer = list;
		Button(achievements, "back", IF_ACTION.NONE, 0, IF_MENU_ID.MAIN_MENU, -400, 300).ESC = true;

		BuildShop(iface, t, coins);
		BuildPopups(iface, t);
		BuildInGame(iface, t, coins, soundIcons);

		// the debug menu, opened by a typed code
		IF_Menu debug = Menu(t, IF_MENU_ID.DEBUG);
		iface.upgradeLabe = Texts(debug, "upgrade", 7, -380, -300);
		for (int i = 0; i < 7; i++)
			for (int r = 0; r < 3; r++) Button(debug, "upgrade" + i + "_" + r, IF_ACTION.UPGRADE_PLUS_BUTTON, i * 3 + r, IF_MENU_ID.DEBUG, -150 + 60 * r, -300 + 40 * i).size = new Vector2(50, 36);
		for (int i = 0; i < 45; i++) Button(debug, "level" + (i / 15 + 1) + "_" + (i % 15 + 1), IF_ACTION.PLAY_LEVEL_BUTTON, i, IF_MENU_ID.LOADING_GAME, 100 + 60 * (i % 6), -300 + 40 * (i / 6)).size = new Vector2(50, 36);
		Button(debug, "money", IF_ACTION.DEBUG_MONEY, 0, IF_MENU_ID.DEBUG, -300, 60);
		Button(debug, "revert", IF_ACTION.REVERT_UPGRADE, 0, IF_MENU_ID.DEBUG, -300, 120);
		Button(debug, "final", IF_ACTION.GOTO_FINAL, 0, IF_MENU_ID.BLOCK, -300, 180);
		Button(debug, "back", IF_ACTION.NONE, 0, IF_MENU_ID.MAIN_MENU, -300, 300).ESC = true;

		iface.coinsLabel = coins.ToArray();
		iface.soundIcon = soundIcons.ToArray();

		// the menu scene's own objects
		GameObject logic = Make("MenuLogic", null, typeof(InterfaceLogicMainMenu), typeof(Cheat));
		Make("Magic", null, typeof(Magic));
		InterfaceLogicMainMenu ilmm = logic.GetComponent<InterfaceLogicMainMenu>();
		ilmm.back = Make("back", null).transform;
		ilmm.m_Codes = new List<string> { "debug", "erase", "money" };
	}
}
