// The shop, the popups and the in-game menus of the interface built with "01_menu".
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static IF_ContainerShop ShopList(IF_Menu menu, int[] indexes, string[] names, IF_ACTION action, int[] values)
	{
		// the list scrolls its items, hung from its top, through a frame 3.34 high
		IF_ContainerShop shop = Element<IF_ContainerShop>(menu, "list", 0, 0, 700, 334);
		shop.list = new IF_ButtonShop[indexes.Length];
		for (int i = 0; i < indexes.Length; i++)
		{
			IF_ButtonShop item = Element<IF_ButtonShop>(shop, names[i], 0, 0, 650, 220);
			item.anchor = IF_ANCHOR.UpperCenter;
			item.index = indexes[i];
			item.menuID = IF_MENU_ID.NO;	// opening an item stays in its menu
			item.inactiveRect = item.disabledRect = Cells()[2];
			item.icon = Element<IF_ImageMulti1x1>(item, "icon", -280, -60, 60, 60);
			item.caption = Text(item, "caption", TEXT_ID.NO, "", 0, -80);
			item.description = Text(item, "description", TEXT_ID.NO, "", 0, -50);
			if (action != IF_ACTION.BUY_COINS) item.descriptionFull = Text(item, "details", TEXT_ID.NO, "", 0, 0);
			item.price = Text(item, "price", TEXT_ID.NO, "", 250, -80);
			item.arrow = Element<IF_ImageMulti1x1>(item, "arrow", 300, -80, 20, 20);
			item.locked = Element<IF_ImageMulti1x1>(item, "lock", -280, -60, 30, 30);
			item.locked.index = 1;
			item.soldOut = Element<IF_ImageMulti1x1>(item, "soldout", 200, -60, 30, 30);
			item.button = Element<IF_ButtonColor3x1>(item, "buy_" + names[i], 0, 80, 200, 50);
			item.button.action = action;
			item.button.value = values[i];
			item.button.menuID = IF_MENU_ID.NO;
			item.buttonText = Text(item.button, "text", TEXT_ID.BUY_BUTTON, "", 0, 0);
			shop.list[i] = item;
		}
		// the scroll bar, right of the list
		shop.pos = Element<IF_Image1x1>(menu, "scroller", 370, 0, 10, 40).transform;
		return shop;
	}

	static void BuildShop(InterfaceAPvDZ iface, Transform t, List<IF_Text> coins)
	{
		IF_Menu shop = Menu(t, IF_MENU_ID.SHOP);
		Button(shop, "plants", IF_ACTION.NONE, 0, IF_MENU_ID.SHOP_DAMAGED, 0, -100);
		Button(shop, "specials", IF_ACTION.NONE, 0, IF_MENU_ID.SHOP_CONSUMABLE, 0, 0);
		Button(shop, "coins", IF_ACTION.NONE, 0, IF_MENU_ID.SHOP_COINS, 0, 100);
		// the main menu, or the briefing the shop was opened from
		Button(shop, "back", IF_ACTION.BUY_BACK, 0, IF_MENU_ID.MAIN_MENU, -400, 300).ESC = true;
		coins.Add(Text(shop, "coins", TEXT_ID.NO, "", 300, -300));
		List<IF_ContainerShop> lists = new List<IF_ContainerShop>();

		IF_Menu plants = Menu(t, IF_MENU_ID.SHOP_DAMAGED);
		int[] entities = IF_ButtonShop.ue_list;
		// the plants, then the two packs at the end of the same list
		string[] plantNames = new string[] { "", "", "", "", "", "", "", "all_plants", "artifact" };
		for (int i = 0; i < 7; i++) plantNames[i] = ((UPGRADE_ENTITY)entities[i]).ToString().ToLower();
		IF_ContainerShop plantList = ShopList(plants, new int[] { 0, 1, 2, 3, 4, 5, 6, 26, 27 }, plantNames, IF_ACTION.BUY_PLANT, new List<int>(entities) { 0, 1 }.ToArray());
		plantList.list[7].button.action = plantList.list[8].button.action = IF_ACTION.BUY_SUPERSPEC;
		lists.Add(plantList);
		Button(plants, "back", IF_ACTION.NONE, 0, IF_MENU_ID.SHOP, -400, 300).ESC = true;
		coins.Add(Text(plants, "coins", TEXT_ID.NO, "", 300, -300));

		IF_Menu specials = Menu(t, IF_MENU_ID.SHOP_CONSUMABLE);
		lists.Add(ShopList(specials, new int[] { 7, 8, 9, 10, 11, 12, 13 },
			new string[] { "first_aid", "first_aid_5", "untouchable", "untouchable_5", "airstrike", "airstrike_5", "specials_pack" },
			IF_ACTION.BUY_SPECS, new int[] { 0, 1, 2, 3, 4, 5, 6 }));
		Button(specials, "back", IF_ACTION.NONE, 0, IF_MENU_ID.SHOP, -400, 300).ESC = true;
		coins.Add(Text(specials, "coins", TEXT_ID.NO, "", 300, -300));

		IF_Menu packsOfCoins = Menu(t, IF_MENU_ID.SHOP_COINS);
		lists.Add(ShopList(packsOfCoins, new int[] { 14, 15, 16, 17, 18 },
			new string[] { "handful", "pouch", "pot", "chest", "heap" }, IF_ACTION.BUY_COINS, new int[] { 0, 1, 2, 3, 4 }));
		Button(packsOfCoins, "restore", IF_ACTION.SELECT_BUY_OR_RESTORE, 3, IF_MENU_ID.NO, 400, 250);
		Button(packsOfCoins, "back", IF_ACTION.NONE, 0, IF_MENU_ID.SHOP, -400, 300).ESC = true;
		coins.Add(Text(packsOfCoins, "coins", TEXT_ID.NO, "", 300, -300));
		iface.shopContainer = lists.ToArray();
	}

	static void BuildPopups(InterfaceAPvDZ iface, Transform t)
	{
		IF_Menu upgrade = Menu(t, IF_MENU_ID.MAIN_UPGRADE);
		Text(upgrade, "header", TEXT_ID.PURCHASE_HEADER, "", 0, -200);
		// the store's answer opens its own popup
		Button(upgrade, "buy", IF_ACTION.SELECT_BUY_OR_RESTORE, 10, IF_MENU_ID.NO, 0, 0);
		Button(upgrade, "restore", IF_ACTION.SELECT_BUY_OR_RESTORE, 1, IF_MENU_ID.NO, 0, 80);
		Button(upgrade, "back", IF_ACTION.NONE, 0, IF_MENU_ID.MAIN_MENU, -400, 300).ESC = true;

		IF_Menu choice = Menu(t, IF_MENU_ID.CHOICE_UPGRADE_MENU);
		Text(choice, "header", TEXT_ID.PURCHASE_NOW_HEADER, "", 0, -150);
		Button(choice, "full_version", IF_ACTION.SELECT_BUY_OR_RESTORE, 0, IF_MENU_ID.NO, 0, 0);
		Button(choice, "later", IF_ACTION.MENU_SELECT, 2, IF_MENU_ID.MAIN_MENU, 0, 80).ESC = true;

		Text(Menu(t, IF_MENU_ID.BUY_COINS_WAIT), "wait", TEXT_ID.PROC_REQUEST, "", 0, 0);

		IF_Menu success = Menu(t, IF_MENU_ID.BUY_SUCCESS);
		Text(success, "header", TEXT_ID.SUCCESS_HEADER, "", 0, -200);
		iface.successText = Texts(success, "text", 3, 0, -120);
		iface.successIcon = new IF_ImageMulti1x1[6];
		for (int i = 0; i < 6; i++) iface.successIcon[i] = Element<IF_ImageMulti1x1>(success, "icon" + i, -250 + 100 * i, 50, 60, 60);
		iface.successBack = Button(success, "back", IF_ACTION.NONE, 0, IF_MENU_ID.SHOP, 0, 200);
		iface.successBack.ESC = true;

		IF_Menu notEnough = Menu(t, IF_MENU_ID.NOT_ENOUGH_COINS);
		Text(notEnough, "header", TEXT_ID.NOT_ENOUGH_CAPTION, "", 0, -200);
		iface.notEnoughText = Text(notEnough, "text", TEXT_ID.NO, "", 0, -100);
		iface.notEnoughBuy = Button(notEnough, "buy_coins", IF_ACTION.NOT_ENOUGH_BUY, 0, IF_MENU_ID.NO, 0, 50);
		iface.notEnoughClose = Button(notEnough, "close", IF_ACTION.CLOSE_NOT_ENOUGH_BUTTON, -1, IF_MENU_ID.SHOP, 0, 200);
		iface.notEnoughClose.ESC = true;

		IF_Menu fail = Menu(t, IF_MENU_ID.FAIL);
		iface.failTexts = new IF_Text[] { Text(fail, "header", TEXT_ID.PROC_REQUEST_FAIL, "", 0, -200), Text(fail, "text", TEXT_ID.PROC_FAIL, "", 0, -100) };
		iface.failBack = Button(fail, "back", IF_ACTION.NONE, 0, IF_MENU_ID.SHOP_COINS, 0, 200);
		iface.failBack.ESC = true;

		IF_Menu secret = Menu(t, IF_MENU_ID.SECRET);
		iface.secretTop = new GameObject[] { Element<IF_Image1x1>(secret, "top_locked", 0, -200, 300, 80).gameObject, Element<IF_Image1x1>(secret, "top_open", 0, -200, 300, 80).gameObject };
		// play loads the level, buy waits for the store's popup
		iface.secretButton = Button(secret, "secret", IF_ACTION.SECRET_BUTTON_DOWN, 1, IF_MENU_ID.NO, 0, 0);
		iface.secretButtonText = Text(iface.secretButton, "text", TEXT_ID.NO, "", 0, 0);
		Button(secret, "skip", IF_ACTION.SECRET_BUTTON_DOWN, 2, IF_MENU_ID.BRIEFING, 0, 200).ESC = true;

		IF_Menu donate = Menu(t, IF_MENU_ID.DONATE);
		IF_Container donations = Element<IF_Container>(donate, "donations", 0, 0, 600, 100);
		iface.donateButton = donations.transform;
		// the store's answer opens its own popup
		Button(donations, "donate3", IF_ACTION.BUY_COIN, (int)APvDZ_ITEM.DONATE_3, IF_MENU_ID.NO, -150, 0);
		Button(donations, "donate5", IF_ACTION.BUY_COIN, (int)APvDZ_ITEM.DONATE_5, IF_MENU_ID.NO, 150, 0);
		Button(donate, "skip", IF_ACTION.DONATE_SKIP, 0, IF_MENU_ID.BLOCK, 400, 300).ESC = true;

		IF_Menu briefing = Menu(t, IF_MENU_ID.BRIEFING);
		iface.briefingMenu = briefing;
		briefing.mat = Mat("briefing_fade");
		iface.caption = Text(briefing, "caption", TEXT_ID.NO, "", 0, 150);
		iface.text = Text(briefing, "text", TEXT_ID.NO, "", 0, 200);
		iface.skipButton = Button(briefing, "skip", IF_ACTION.BRIEFING_HOLDPOST, 1, IF_MENU_ID.BRIEFING, 400, 300);
		Button(briefing, "shop", IF_ACTION.BRIEFING_BUY, 0, IF_MENU_ID.SHOP, -400, 300);

		iface.fadeMenu = Menu(t, IF_MENU_ID.BLOCK);
		iface.fadeMenu.mat = Mat("fade");
	}

	static void BuildInGame(InterfaceAPvDZ iface, Transform t, List<IF_Text> coins, List<IF_ImageMulti1x1> soundIcons)
	{
		IF_Menu game = Menu(t, IF_MENU_ID.MENU_INTERFACE);
		IF_ButtonColor1x1 pauseButton = Button(game, "pause", IF_ACTION.STOP, 0, IF_MENU_ID.MENU_PAUSE, 450, -320);
		pauseButton.size = new Vector2(60, 60);
		pauseButton.ESC = true;	// Escape (the device's back key) pauses
		List<IF_Text> levelLabels = new List<IF_Text>(Texts(game, "level", 1, -350, -320));
		iface.specButton = new SpecialButton[3];
		iface.specHint = new HintBack[5];
		string[] specNames = { "first_aid", "untouchable", "airstrike" };
		for (int k = 0; k < 3; k++)
		{
			SpecialButton b = Element<SpecialButton>(game, specNames[k], 200 + 90 * k, 300, 80, 80);
			b.rect = Cells();
			b.action = IF_ACTION.SPEC_BUTTON;
			b.id = b.value = 2 - k;
			b.menuID = IF_MENU_ID.MENU_INTERFACE;
			b.specLabel = Text(b, "count", TEXT_ID.NO, "", 20, 20);
			b.specDot = Element<IF_Image1x1>(b, "dot", 20, 20, 20, 20);
			b.specHint = iface.specHint[2 - k] = Hint(game, "hint_" + specNames[k], 200 + 90 * k, 150);
			iface.specButton[k] = b;
		}
		iface.specHint[3] = Hint(game, "hint_earthquake", -200, 150);
		iface.specHint[4] = Hint(game, "hint_shop", 0, 0);
		// the shop tutorial hint, shown by nothing: hidden as built
		foreach (IF_ElementSized e in new IF_ElementSized[] { iface.specHint[4], iface.specHint[4].text, iface.specHint[4].arrow, iface.specHint[4].all, iface.specHint[4].hole }) e.gameObject.AddComponent<MeshRenderer>();
		iface.specHint[4].SetVisible(false);
		iface.earthQuake = Element<EarhtQuakeButton>(game, "earthquake", -350, 300, 80, 80);
		iface.earthQuake.action = IF_ACTION.EARTHQUAKE_BUTTON;
		iface.earthQuake.menuID = IF_MENU_ID.MENU_INTERFACE;
		iface.progressFill = Element<IF_Image1x1>(game, "progress", 0, -320, 400, 20).transform;
		iface.waveMarks = new Transform[10];
		for (int i = 0; i < 10; i++) iface.waveMarks[i] = Element<IF_Image1x1>(game, "wave" + i, -200, -320, 10, 30).transform;
		iface.bossIcon = Element<IF_ImageMulti1x1>(game, "boss", 220, -320, 40, 40);
		iface.carrotProgress = Element<CarrotProgress>(game, "carrots", 0, -270, 36, 36);
		iface.carrotProgress.rectCheck = new Rect[] { Cells()[3], Cells()[4], Cells()[5] };

		IF_Menu pause = Menu(t, IF_MENU_ID.MENU_PAUSE);
		Text(pause, "header", TEXT_ID.PAUSE, "", 0, -200);
		Button(pause, "resume", IF_ACTION.START, 0, IF_MENU_ID.MENU_INTERFACE, 0, -60).ESC = true;
		// no target of their own: the menu after the load is the one the game sets (the full version offer at the trial's end)
		Button(pause, "restart", IF_ACTION.PLAY_LEVEL_BUTTON, -1, IF_MENU_ID.ID_MAX_COUNT, 0, 0);
		Button(pause, "menu", IF_ACTION.BACK_TO_MAIN_MENU, 0, IF_MENU_ID.MAIN_MENU, 0, 60);
		soundIcons.Add(Element<IF_ImageMulti1x1>(Button(pause, "sound", IF_ACTION.SOUND_BUTTON, 0, IF_MENU_ID.MENU_PAUSE, 0, 120), "icon", 0, 0, 40, 40));

		IF_MENU_ID[] ends = { IF_MENU_ID.MENU_START_WIN, IF_MENU_ID.MENU_START_LOSSE, IF_MENU_ID.MENU_START_WIN_SECRET };
		for (int i = 0; i < 3; i++)
		{
			IF_Menu end = Menu(t, ends[i]);
			// the level's name, as on the in-game label
			levelLabels.Add(Text(end, "header", TEXT_ID.NO, "", 0, -250));
			WinLoseAnimation result = end.gameObject.AddComponent<WinLoseAnimation>();
			result.stamp = Element<IF_Image1x1>(end, "stamp", 0, -150, 200, 100);
			result.levelResultText = Texts(end, "result", 2, 0, -60);
			// The stamp sound is a named clip given a fixed length of 0.3 seconds and no sample
			// data; in Unity an AudioClip's length is read-only and comes from its samples.
			result.stamp.gameObject.AddComponent<AudioSource>().clip = Clip("stamp", 0.3f);
			// Unity's Animation.AddClip takes an AnimationClip object, while the stub used here
			// registers the stamp clip from just a name, a length of 0.33 seconds and a wrap mode.
			result.stampAnim = Anim(result.stamp.gameObject, 0.33f, "stamp");
			result.hsAnim = Anim(Make("highscore", end.transform, typeof(AudioSource)), 0.5f, "star");
			// The highscore sound, like the stamp, is a bare named clip whose one-second length is
			// set directly rather than read from audio data.
			result.hsAnim.audio.clip = Clip("highscore", 1f);
			result.hsFx = Make("highscore_fx", end.transform, typeof(ParticleEmitter)).GetComponent<ParticleEmitter>();
			// after a win the level to play is already the next one; after a loss it is the same again
			Button(end, i != 1 ? "next" : "again", IF_ACTION.PLAY_LEVEL_BUTTON, -1, IF_MENU_ID.ID_MAX_COUNT, 0, 120);
			Button(end, "menu", IF_ACTION.BACK_TO_MAIN_MENU, 0, IF_MENU_ID.MAIN_MENU, 0, 180).ESC = true;
			coins.Add(Text(end, "coins", TEXT_ID.NO, "", 300, -300));
		}

		iface.levelNumber = levelLabels.ToArray();

		IF_Menu gift = Menu(t, IF_MENU_ID.MENU_BUY);
		Text(gift, "header", TEXT_ID.LOSER_CAPTION, "", 0, -200);
		Text(gift, "text", TEXT_ID.LOSER_TEXT, "", 0, -100);
		Button(gift, "continue", IF_ACTION.START, (int)IF_MENU_ID.MENU_START_LOSSE, IF_MENU_ID.MENU_START_LOSSE, 0, 200).ESC = true;

		IF_Menu more = Menu(t, IF_MENU_ID.INGAME_CONTINUE);
		Text(more, "header", TEXT_ID.CHARGES_POPUP_HEADER, "", 0, -200);
		for (int i = 0; i < 3; i++) Button(more, "buy_" + new string[] { "airstrike", "untouchable", "first_aid" }[i], IF_ACTION.BUY_CONSUMABLE, 4 - 2 * i, IF_MENU_ID.INGAME_CONTINUE, -250 + 250 * i, 0);
		Button(more, "continue", IF_ACTION.CONTINUE_IN_GAME, 0, IF_MENU_ID.MENU_INTERFACE, 0, 200).ESC = true;
		coins.Add(Text(more, "coins", TEXT_ID.NO, "", 300, -300));

		iface.hintMenu = Menu(t, IF_MENU_ID.HINT);
		iface.hint = new HintBack[13];
		for (int i = 0; i < 13; i++) iface.hint[i] = Hint(iface.hintMenu, "hint" + i, 0, 0);
		Button(iface.hintMenu, "close", IF_ACTION.START, 0, IF_MENU_ID.MENU_INTERFACE, 0, 250).ESC = true;

		iface.achievementMenu = Menu(t, IF_MENU_ID.GOT_ACHIEVEMENT);
		iface.achievementIcon = Element<IF_ImageMulti1x1>(iface.achievementMenu, "icon", 0, -150, 80, 80);
		iface.achievementCaption = Text(iface.achievementMenu, "caption", TEXT_ID.ACHIEV_POPUP_HEADER, "", 0, -50);
		iface.achievementText = Text(iface.achievementMenu, "text", TEXT_ID.NO, "", 0, 20);
		Button(iface.achievementMenu, "continue", IF_ACTION.START, 0, IF_MENU_ID.NO, 0, 200).ESC = true;
	}

	static GameObject[] Placeholders(string name, int count)
	{
		GameObject[] res = new GameObject[count];
		// Each placeholder gets a MeshFilter and a MeshRenderer, but no mesh or material is ever
		// set on them.
		for (int i = 0; i < count; i++) res[i] = Make(name + i, null, typeof(MeshFilter), typeof(MeshRenderer));
		return res;
	}

	static void BuildBriefing()
	{
		GameObject camera = Make("BriefingCamera", null, typeof(Camera));
		BriefingCamera briefing = camera.AddComponent<BriefingCamera>();
		briefing.environment = Placeholders("environment", 3);
		briefing.lecturer = Placeholders("lecturer", (int)LECTURER.TOTAL);
		briefing.listener_1 = Placeholders("listener_1_", (int)LISTENER_1.TOTAL);
		briefing.listener_2 = Placeholders("listener_2_", (int)LISTENER_2.TOTAL);
		briefing.deskObject = Placeholders("desk", (int)DESK_OBJECT.TOTAL);
		briefing.allLevels = LevelTexts();
	}

	// the intro before the first level and the final after the last one: a film the camera plays
	static void BuildMovie(bool final)
	{
		// Only the camera object is made for the intro and the final; nothing else is built into
		// either scene.
		Make(final ? "FinalCamera" : "IntroCamera", null, typeof(Camera), typeof(CameraHorFOV));
	}
}
