/*
 * Builds a scripted list of tutorial steps for certain level IDs and starts them. The level
 * overload does nothing unless the level ID is one of the listed levels and the saved
 * "tutorial_{id}" flag is not true. On a match it fills a list of TutorialInfo, each a step type
 * plus string parameters whose "event" entry holds a TutorialOperation, stores the list with
 * ReplaceTutorial and starts step 0. The step overload creates a TutorialStep entity and calls
 * GameService according to the step's type. ReplaceTutorial has to run first, because a saveDone
 * step reads the level ID back from game.tutorial.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using DG.Tweening;
using BralaVik;

public static class TutorialCreatorUtility {
    /// <summary>
    /// Only levels 1, 5, 6, 11, 16, 21, 26, 31, 36, 41 and 56 get steps. Any other ID, or a level
    /// whose flag loads as true, leaves guideSteps empty and touches neither the tutorial component
    /// nor any entity.
    /// </summary>
    public static void CreateTutorial(Contexts _contexts, IGameService _gameService, LevelSharpData data) {
        // This key is the same one the step overload writes for a saveDone step, so once such a
        // step has run for a level, this check skips that level's branch.
        var hasGuided = _gameService.Load<bool>($"tutorial_{data.Id}");
        var guideSteps = new List<TutorialInfo>();
        if (data.Id == 1 && !hasGuided) {
            // Level 1 shows the UITutorial_1 node, then a hand swipe from (-2.5, -2.54) to (2.5,
            // -1.59), then a click on a full mask, then a second swipe from (-2.5, 2.5) to (2.5,
            // 1.5).
            guideSteps.Add(new TutorialInfo(TutorialType.UIFULLMASK, new Dictionary<string, string>() {
                        {"show", "1"},
                        {"type", "1"},
                        {"node", "Tutorial/UITutorial_1"},
                    }));
            guideSteps.Add(new TutorialInfo(TutorialType.HAND, new Dictionary<string, string>() {
                        {"fromX", "-2.5"},
                        {"fromY", "-2.54"},
                        {"toX", "2.5"},
                        {"toY", "-1.59"},
                        {"speed", "0.08"},
                        {"tolerance", "1.5"},
                        {"text", "Guide_CanSlice"},
                        {"textOffsetX", "0"},
                        {"textOffsetY", "-380"},
                        {"event", TutorialOperation.SLASH}
                    }));
            guideSteps.Add(new TutorialInfo(TutorialType.UIMASK, new Dictionary<string, string>() {
                        {"show", "1"},
                        {"type", "1"},
                        {"node", "Tutorial/UIFullMask"},
                        {"event", TutorialOperation.CLICKFULLMASK},
                    }));
            guideSteps.Add(new TutorialInfo(TutorialType.HAND, new Dictionary<string, string>() {
                        {"fromX", "-2.5"},
                        {"fromY", "2.5"},
                        {"toX", "2.5"},
                        {"toY", "1.5"},
                        {"speed", "0.08"},
                        {"tolerance", "1.5"},
                        {"text", "Guide_CanSlice"},
                        {"textOffsetX", "0"},
                        {"textOffsetY", "380"},
                        {"event", TutorialOperation.SLASH},
                    }));
            // Level 1 alone passes 1 as the second argument and creates both step 0 and step 1 in
            // the same call. Every other level passes 0 and starts only step 0.
            _contexts.game.ReplaceTutorial(data.Id, 1, guideSteps);
            CreateTutorial(guideSteps[0], 0);
            CreateTutorial(guideSteps[1], 1);
        }
        else if (data.Id == 5 && !hasGuided) {
            // Level 5 drops item 6, shows it, then masks a 180 by 180 area with hands and text,
            // listing CLICKDROPITEM as the ending event.
            guideSteps.Add(new TutorialInfo(TutorialType.DROPITEM, new Dictionary<string, string>() {
                        {"itemID", "6"},
                        {"event", TutorialOperation.CREATEITEM}
                    }));
            guideSteps.Add(new TutorialInfo(TutorialType.NONE, new Dictionary<string, string>() {
                        {"itemID", "6"},
                        {"event", TutorialOperation.SHOWITEM}
                    }));
            guideSteps.Add(new TutorialInfo(TutorialType.UIMASK, new Dictionary<string, string>() {
                        {"show", "1"},
                        {"type", "3"},
                        {"node", "Tutorial/UIMask"},
                        {"width", "180"},
                        {"height", "180"},
                        {"showHands", "true"},
                        {"handsOffsetX", "0"},
                        {"handsOffsetY", "-140"},
                        {"text", "NewGuide_LV4_CoinOrItem"},
                        {"textOffsetX", "0"},
                        {"textOffsetY", "340"},
                        {"event", TutorialOperation.CLICKDROPITEM}
                    }));
            _contexts.game.ReplaceTutorial(data.Id, 0, guideSteps);
            CreateTutorial(guideSteps[0], 0);
        }
        else if (data.Id == 6 && !hasGuided) {
            // Levels 6, 11 and 41 share one pattern, with item IDs 1, 2 and 3 and buttons
            // Button_Prop1 to Button_Prop3. First comes a mask over the item button with intercept
            // set, then the buy-item panel, then the same button again with saveDone.
            guideSteps.Add(new TutorialInfo(TutorialType.UIMASK, new Dictionary<string, string>() {
                        {"show", "1"},
                        {"type", "2"},
                        {"node", "Tutorial/UIMask"},
                        {"targetNode", "BCenter/FixedItems/Button_Prop1"},
                        {"showHands", "true"},
                        {"handsRotation", "180"},
                        {"handsOffsetX", "0"},
                        {"handsOffsetY", "140"},
                        {"text", "NewGuide_LV6_SheildUnlock"},
                        {"textOffsetX", "0"},
                        {"textOffsetY", "250"},
                        {"intercept", "true"},
                        {"event", TutorialOperation.CLICKFULLMASK},
                    }));
            // A SHOWBUYITEM step calls ShowTutorialBuyItem with this step's itemID and lists
            // CLOSEBUYITEM as its event.
            guideSteps.Add(new TutorialInfo(TutorialType.SHOWBUYITEM, new Dictionary<string, string>() {
                        {"itemID", "1"},
                        {"event", TutorialOperation.CLOSEBUYITEM}
                    }));
            // Because saveDone is true, the step overload saves tutorial_6 as true as soon as this
            // step starts, before USEITEM arrives.
            guideSteps.Add(new TutorialInfo(TutorialType.UIMASK, new Dictionary<string, string>() {
                        {"show", "1"},
                        {"type", "2"},
                        {"node", "Tutorial/UIMask"},
                        {"targetNode", "BCenter/FixedItems/Button_Prop1"},
                        {"showHands", "true"},
                        {"handsRotation", "180"},
                        {"handsOffsetX", "0"},
                        {"handsOffsetY", "140"},
                        {"text", "NewGuide_LV6_SheildActive"},
                        {"textOffsetX", "0"},
                        {"textOffsetY", "280"},
                        {"saveDone", "true"},
                        {"event", TutorialOperation.USEITEM}
                    }));
            _contexts.game.ReplaceTutorial(data.Id, 0, guideSteps);
            CreateTutorial(guideSteps[0], 0);
        }
        else if (data.Id == 11 && !hasGuided) {
            // Level 11 repeats the level 6 steps with item 2, Button_Prop2 and its own texts.
            guideSteps.Add(new TutorialInfo(TutorialType.UIMASK, new Dictionary<string, string>() {
                        {"show", "1"},
                        {"type", "2"},
                        {"node", "Tutorial/UIMask"},
                        {"targetNode", "BCenter/FixedItems/Button_Prop2"},
                        {"showHands", "true"},
                        {"handsRotation", "180"},
                        {"handsOffsetX", "0"},
                        {"handsOffsetY", "140"},
                        {"text", "NewGuide_LV11_BombUnlock"},
                        {"textOffsetX", "0"},
                        {"textOffsetY", "250"},
                        {"intercept", "true"},
                        {"event", TutorialOperation.CLICKFULLMASK},
                    }));
            guideSteps.Add(new TutorialInfo(TutorialType.SHOWBUYITEM, new Dictionary<string, string>() {
                        {"itemID", "2"},
                        {"event", TutorialOperation.CLOSEBUYITEM}
                    }));
            guideSteps.Add(new TutorialInfo(TutorialType.UIMASK, new Dictionary<string, string>() {
                        {"show", "1"},
                        {"type", "2"},
                        {"node", "Tutorial/UIMask"},
                        {"targetNode", "BCenter/FixedItems/Button_Prop2"},
                        {"showHands", "true"},
                        {"handsRotation", "180"},
                        {"handsOffsetX", "0"},
                        {"handsOffsetY", "140"},
                        {"text", "NewGuide_LV11_BombUse"},
                        {"textOffsetX", "0"},
                        {"textOffsetY", "280"},
                        {"saveDone", "true"},
                        {"event", TutorialOperation.USEITEM}
                    }));
            _contexts.game.ReplaceTutorial(data.Id, 0, guideSteps);
            CreateTutorial(guideSteps[0], 0);
        }
        else if (data.Id == 16 && !hasGuided) {
            // Level 16 runs six steps in order. They are a paused full-mask text, an input pause,
            // a delay of 60 passed to AddDestroyFrame, an input resume with show set to 0, a stop
            // of every dart's movement, and finally a horizontal swipe hint at y -3.6.
            guideSteps.Add(new TutorialInfo(TutorialType.PAUSE, new Dictionary<string, string>() {
                        {"show", "1"},
                        {"type", "1"},
                        {"node", "Tutorial/UIBlackImage"},
                        {"text", "NewGuide_LV16_HighPoint1"},
                        {"event", TutorialOperation.CLICKFULLMASK}
                    }));
            guideSteps.Add(new TutorialInfo(TutorialType.PAUSEINPUT, new Dictionary<string, string>() {
                        {"show", "1"},
                        {"type", "1"},
                        {"node", "Tutorial/UIImage"},
                        {"event", TutorialOperation.INPUTSTATE}
                    }));
            guideSteps.Add(new TutorialInfo(TutorialType.DELAYTIME, new Dictionary<string, string>() {
                        {"time", "60"},
                        {"event", TutorialOperation.DELAYTIME}
                    }));
            guideSteps.Add(new TutorialInfo(TutorialType.RESUMEINPUT, new Dictionary<string, string>() {
                        {"show", "0"},
                        {"type", "1"},
                        {"node", "Tutorial/UIImage"},
                        {"event", TutorialOperation.INPUTSTATE}
                    }));
            guideSteps.Add(new TutorialInfo(TutorialType.DARTREMOVEMOVE, new Dictionary<string, string>() {
                        {"event", TutorialOperation.DARTREMOVEMOVE}
                    }));
            guideSteps.Add(new TutorialInfo(TutorialType.HAND, new Dictionary<string, string>() {
                        {"fromX", "-2"},
                        {"fromY", "-3.6"},
                        {"toX", "2"},
                        {"toY", "-3.6"},
                        {"speed", "0.08"},
                        {"tolerance", "1.5"},
                        {"text", "NewGuide_LV16_Slice1"},
                        {"textOffsetX", "0"},
                        {"textOffsetY", "-160"},
                        {"event", TutorialOperation.SLASH}
                    }));
            _contexts.game.ReplaceTutorial(data.Id, 0, guideSteps);
            CreateTutorial(guideSteps[0], 0);
        }
        else if (data.Id == 21 && !hasGuided) {
            // Level 21 has a single NONE step: ShowTutorialMask receives the obstacle text, with
            // LEVELCOMPLETE as its event.
            guideSteps.Add(new TutorialInfo(TutorialType.NONE, new Dictionary<string, string>() {
                        {"text", "NewGuide_LV21_Obstacle"},
                        {"textOffsetX", "0"},
                        {"textOffsetY", "680"},
                        {"event", TutorialOperation.LEVELCOMPLETE}
                    }));
            _contexts.game.ReplaceTutorial(data.Id, 0, guideSteps);
            CreateTutorial(guideSteps[0], 0);
        }
        else if (data.Id == 31 && !hasGuided) {
            // Levels 31 and 56 wrap an item drop in a disable/enable pair for item 2.
            // DISENABLESKILL turns item 2 off, then item 5 (item 4 for level 56) is dropped, shown
            // and masked for a click, and ENABLESKILL turns item 2 back on.
            guideSteps.Add(new TutorialInfo(TutorialType.DISENABLESKILL, new Dictionary<string, string>() {
                        {"itemID", "2"},
                        {"event", TutorialOperation.NORMAL}
                    }));
            guideSteps.Add(new TutorialInfo(TutorialType.DROPITEM, new Dictionary<string, string>() {
                        {"itemID", "5"},
                        {"event", TutorialOperation.CREATEITEM}
                    }));
            guideSteps.Add(new TutorialInfo(TutorialType.NONE, new Dictionary<string, string>() {
                        {"itemID", "5"},
                        {"event", TutorialOperation.SHOWITEM}
                    }));
            guideSteps.Add(new TutorialInfo(TutorialType.UIMASK, new Dictionary<string, string>() {
                        {"show", "1"},
                        {"type", "3"},
                        {"node", "Tutorial/UIMask"},
                        {"width", "180"},
                        {"height", "180"},
                        {"showHands", "true"},
                        {"handsOffsetX", "0"},
                        {"handsOffsetY", "-160"},
                        {"text", "NewGuide_LV31_Get"},
                        {"textOffsetX", "0"},
                        {"textOffsetY", "340"},
                        {"event", TutorialOperation.CLICKDROPITEM}
                    }));
            guideSteps.Add(new TutorialInfo(TutorialType.ENABLESKILL, new Dictionary<string, string>() {
                        {"itemID", "2"},
                        {"event", TutorialOperation.NORMAL}
                    }));
            _contexts.game.ReplaceTutorial(data.Id, 0, guideSteps);
            CreateTutorial(guideSteps[0], 0);
        }
        else if (data.Id == 36 && !hasGuided) {
            // Level 36 uses the REDLINE type. The step overload gives it the P_TutorialRedLineHand
            // asset, running along y 0 from x -2.5 to 2.5 and ending on a SLASH event.
            guideSteps.Add(new TutorialInfo(TutorialType.REDLINE, new Dictionary<string, string>() {
                        {"fromX", "-2.5"},
                        {"fromY", "0"},
                        {"toX", "2.5"},
                        {"toY", "0"},
                        {"text", "NewGuide_LV36_RedObstacle"},
                        {"textOffsetX", "0"},
                        {"textOffsetY", "80"},
                        {"event", TutorialOperation.SLASH}
                    }));
            _contexts.game.ReplaceTutorial(data.Id, 0, guideSteps);
            CreateTutorial(guideSteps[0], 0);
        }
        else if (data.Id == 41 && !hasGuided) {
            guideSteps.Add(new TutorialInfo(TutorialType.UIMASK, new Dictionary<string, string>() {
                        {"show", "1"},
                        {"type", "2"},
                        {"node", "Tutorial/UIMask"},
                        {"targetNode", "BCenter/FixedItems/Button_Prop3"},
                        {"showHands", "true"},
                        {"handsRotation", "180"},
                        {"handsOffsetX", "0"},
                        {"handsOffsetY", "140"},
                        {"text", "NewGuide_LV41_FireSladeUnlock"},
                        {"textOffsetX", "0"},
                        {"textOffsetY", "250"},
                        {"intercept", "true"},
                        {"event", TutorialOperation.CLICKFULLMASK},
                    }));
            guideSteps.Add(new TutorialInfo(TutorialType.SHOWBUYITEM, new Dictionary<string, string>() {
                        {"itemID", "3"},
                        {"event", TutorialOperation.CLOSEBUYITEM}
                    }));
            // Unlike its level 6 and level 11 counterparts, this third step has no text entry.
            // Level 41 also adds a fourth step: a swipe hint at y 3.9 ending on SLASH.
            guideSteps.Add(new TutorialInfo(TutorialType.UIMASK, new Dictionary<string, string>() {
                        {"show", "1"},
                        {"type", "2"},
                        {"node", "Tutorial/UIMask"},
                        {"targetNode", "BCenter/FixedItems/Button_Prop3"},
                        {"showHands", "true"},
                        {"handsRotation", "180"},
                        {"handsOffsetX", "0"},
                        {"handsOffsetY", "140"},
                        {"saveDone", "true"},
                        {"event", TutorialOperation.USEITEM}
                    }));
            guideSteps.Add(new TutorialInfo(TutorialType.HAND, new Dictionary<string, string>() {
                        {"fromX", "-2.5"},
                        {"fromY", "3.9"},
                        {"toX", "2.5"},
                        {"toY", "3.9"},
                        {"speed", "0.08"},
                        {"tolerance", "1.5"},
                        {"text", "NewGuide_LV41_FireSladeUse"},
                        {"textOffsetX", "0"},
                        {"textOffsetY", "280"},
                        {"event", TutorialOperation.SLASH}
                    }));
            _contexts.game.ReplaceTutorial(data.Id, 0, guideSteps);
            CreateTutorial(guideSteps[0], 0);
        }
        else if (data.Id == 26 && !hasGuided) {
            // Level 26 has one swipe hint at y 5 with a tolerance of 0.5, a third of the 1.5 used
            // by every other HAND step here.
            guideSteps.Add(new TutorialInfo(TutorialType.HAND, new Dictionary<string, string>() {
                        {"fromX", "-2.5"},
                        {"fromY", "5"},
                        {"toX", "2.5"},
                        {"toY", "5"},
                        {"speed", "0.08"},
                        {"tolerance", "0.5"},
                        {"text", "NewGuide_LV56_RingBall"},
                        {"textOffsetX", "0"},
                        {"textOffsetY", "650"},
                        {"event", TutorialOperation.SLASH}
                    }));
            _contexts.game.ReplaceTutorial(data.Id, 0, guideSteps);
            CreateTutorial(guideSteps[0], 0);
        }
        else if (data.Id == 56 && !hasGuided) {
            guideSteps.Add(new TutorialInfo(TutorialType.DISENABLESKILL, new Dictionary<string, string>() {
                        {"itemID", "2"},
                        {"event", TutorialOperation.NORMAL}
                    }));
            guideSteps.Add(new TutorialInfo(TutorialType.DROPITEM, new Dictionary<string, string>() {
                        {"itemID", "4"},
                        {"event", TutorialOperation.CREATEITEM}
                    }));
            guideSteps.Add(new TutorialInfo(TutorialType.NONE, new Dictionary<string, string>() {
                        {"itemID", "4"},
                        {"event", TutorialOperation.SHOWITEM}
                    }));
            guideSteps.Add(new TutorialInfo(TutorialType.UIMASK, new Dictionary<string, string>() {
                        {"show", "1"},
                        {"type", "3"},
                        {"node", "Tutorial/UIMask"},
                        {"width", "180"},
                        {"height", "180"},
                        {"showHands", "true"},
                        {"handsOffsetX", "0"},
                        {"handsOffsetY", "-140"},
                        {"text", "NewGuide_LV56_Get"},
                        {"textOffsetX", "0"},
                        {"textOffsetY", "250"},
                        {"event", TutorialOperation.CLICKDROPITEM}
                    }));
            guideSteps.Add(new TutorialInfo(TutorialType.ENABLESKILL, new Dictionary<string, string>() {
                        {"itemID", "2"},
                        {"event", TutorialOperation.NORMAL}
                    }));
            _contexts.game.ReplaceTutorial(data.Id, 0, guideSteps);
            CreateTutorial(guideSteps[0], 0);
        }
    }

    /// <summary>
    /// Starts one tutorial step. It hides the previous step's text, logs the index, optionally
    /// saves the done flag, then creates a TutorialStep entity and acts on the step's type. When
    /// param is given, it is merged only into UIMASK and UIFULLMASK steps. HAND, REDLINE and
    /// DELAYTIME return early and keep their entity alive. Every other type, including one with no
    /// branch here such as DROPITEM, ends with the entity marked destroyed.
    /// </summary>
    public static void CreateTutorial(TutorialInfo info, int index, Dictionary<string, string> param = null) {
        Services.Singleton.GameService.HideTutorialText(info);
        //隐藏上一步的箭头
        Services.Singleton.GameService.LogTutorialEvent(index);
        // HasParam is checked first, so a step without saveDone never reaches GetBoolParam. The
        // key uses the level ID stored by ReplaceTutorial, for example tutorial_6.
        if (info.HasParam("saveDone") && info.GetBoolParam("saveDone")) {
            Services.Singleton.GameService.Save<bool>($"tutorial_{Contexts.sharedInstance.game.tutorial.LevelID}", true);
        }
        var item = Contexts.sharedInstance.game.CreateEntity();
        // 保留是因为会用来判断每一步的情况，通过step的type
        item.AddTutorialStep(info);
        // HAND and REDLINE return before AddDestroyed, so their entity with the hand asset stays
        // until something else removes it.
        if (info.type == TutorialType.HAND) {
            item.AddAsset("P_TutorialHand");
            Services.Singleton.GameService.ShowTutorialMask(info);
            return;
        }
        else if (info.type == TutorialType.REDLINE) {
            item.AddAsset("P_TutorialRedLineHand");
            Services.Singleton.GameService.ShowTutorialMask(info);
            return;
        }
        else if (info.type == TutorialType.UIMASK || info.type == TutorialType.UIFULLMASK) {
            if (param != null) {
                // Union compares whole key-value pairs, so identical pairs collapse into one. A
                // key given in both with different values reaches ToDictionary twice and throws
                // ArgumentException.
                info.param = info.param.Union(param).ToDictionary(k => k.Key, v => v.Value);
            }
            Services.Singleton.GameService.ShowTutorialMask(info);
        }
        else if (info.type == TutorialType.SHOWBUYITEM) {
            Services.Singleton.GameService.ShowTutorialBuyItem(info);
        }
        else if (info.type == TutorialType.DELAYTIME) {
            // The time value, such as 60 for level 16, goes to AddDestroyFrame and the method
            // returns. This entity is therefore not destroyed at once, unlike the action steps.
            item.AddDestroyFrame(info.GetIntParam("time"));
            return;
        }
        else if (info.type == TutorialType.PAUSE) {
            // 显示字体
            info.type = TutorialType.UIFULLMASK;
            Services.Singleton.GameService.ShowTutorialMask(info);
            Services.Singleton.GameService.PauseGame();
            Services.Singleton.GameService.SendTutorialEvent(TutorialOperation.GAMESTATE, null);
        }
        else if (info.type == TutorialType.RESUME) {
            // RESUME mirrors PAUSE without showing a mask: it resumes the game and reports
            // GAMESTATE.
            Services.Singleton.GameService.ResumeGame();
            Services.Singleton.GameService.SendTutorialEvent(TutorialOperation.GAMESTATE, null);
        }
        else if (info.type == TutorialType.DARTREMOVEMOVE) {
            GameContext _context = Contexts.sharedInstance.game;
            // Clears isDartMove on every entity with DartInfo. This is the flag CreateStandardDart
            // sets true for free-moving darts and false for path darts.
            GameEntity[] _entities = _context.GetGroup(GameMatcher.DartInfo).GetEntities();
            for (int i = 0; i < _entities.Length; ++i) {
                _entities[i].isDartMove = false;
            }
            Services.Singleton.GameService.SendTutorialEvent(TutorialOperation.DARTREMOVEMOVE, null);
        }
        else if (info.type == TutorialType.PAUSEINPUT) {
            // PAUSEINPUT and RESUMEINPUT behave identically here and differ only in their params.
            // Level 16, for example, passes show 1 and then show 0, and both report INPUTSTATE.
            info.type = TutorialType.UIFULLMASK;
            Services.Singleton.GameService.ShowTutorialMask(info);
            Services.Singleton.GameService.SendTutorialEvent(TutorialOperation.INPUTSTATE, null);
        }
        else if (info.type == TutorialType.RESUMEINPUT) {
            info.type = TutorialType.UIFULLMASK;
            Services.Singleton.GameService.ShowTutorialMask(info);
            Services.Singleton.GameService.SendTutorialEvent(TutorialOperation.INPUTSTATE, null);
        }
        else if (info.type == TutorialType.NONE) {
            Services.Singleton.GameService.ShowTutorialMask(info);
        }
        else if (info.type == TutorialType.DISENABLESKILL) {
            // DISENABLESKILL and ENABLESKILL call DoItemEnableStatus with false and true for the
            // step's itemID (item 2 in levels 31 and 56), then report NORMAL.
            Services.Singleton.GameService.DoItemEnableStatus(info.GetIntParam("itemID"), false);
            Services.Singleton.GameService.SendTutorialEvent(TutorialOperation.NORMAL, null);
        } 
        else if (info.type == TutorialType.ENABLESKILL) {
            Services.Singleton.GameService.DoItemEnableStatus(info.GetIntParam("itemID"), true);
            Services.Singleton.GameService.SendTutorialEvent(TutorialOperation.NORMAL, null);
        } 
        // Every type that did not return above reaches this line, including types with no branch
        // such as DROPITEM, so its step entity is marked for normal destruction in the same call.
        item.AddDestroyed(DestroyType.NormalDestroy);
    }
}
