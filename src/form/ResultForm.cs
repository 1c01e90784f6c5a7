/*
 * Shows the result screen after a battle, quest or field. It animates each fighter's experience
 * gain and level-ups, lists the dropped items, then adds those drops to stock. Callers call Start
 * first, then AddUnit or AddPilot, SetExp and AddItem, and only then Init, because Start clears
 * the lists and Init sizes every per-fighter array from fighters_. Update runs _update, which
 * moves from STATE_START to STATE_NORMAL and drains experience into each Character until every
 * fighter reaches INFOP_MODE 2; a confirm press then applies the drops and leaves. DynamicRender
 * paints everything into an offscreen image, and Draw copies that image to the screen, fading it
 * in during STATE_START.
 */
namespace form {
	using data;
	using game;
	using game.field;
	using java.lang;
	using java.util;
	using kairo.common.cfg;
	using kairo.unity.form;
	using kairo.unity.graph;
	using kairo.unity.graphics;
	using kairo.unity.ui;
	using main;
	using surface;

	public class ResultForm : MyFormBase {
		/// <summary>
		/// During STATE_START the heading and rows stay hidden for 10 frames, and the state ends
		/// after 20 frames or on a confirm press.
		/// </summary>
		public const int STATE_START = 0;

		public const int STATE_NORMAL = 1;

        /// <summary>
        /// Indexed by state, so only states 0 and 1 are valid. Both rows are {0, 0}, so both labels
        /// come from AppData.softLabels_[0] in either state.
        /// </summary>
        private static readonly int[][] softLabels_ = new int[][] {
            new int[2],
            new int[2]
        };

		/// <summary>
		/// Column indexes into each fighter's info_ row. For INFOP_MODE, 0 drains experience, 1
		/// scrolls the extra message lines and 2 means the fighter is finished.
		/// </summary>
		private const int INFOP_MODE = 0;

		/// <summary>
		/// Per-mode frame counter. In mode 0 the drain starts once it reaches 20; in mode 1 it
		/// times the wait before each scroll.
		/// </summary>
		private const int INFOP_FRAME = 1;

		/// <summary>
		/// Holds the scaled experience award that Init computes.
		/// </summary>
		private const int INFOP_EXP = 2;

		/// <summary>
		/// Experience still to transfer into the character. It is drawn as a number while mode 0
		/// lasts.
		/// </summary>
		private const int INFOP_EXP_BUF = 3;

		/// <summary>
		/// Number of level-ups gained on this screen. Any nonzero value switches the status row to
		/// bonus figures and the body to another motion.
		/// </summary>
		private const int INFOP_LVUP = 4;

		/// <summary>
		/// Set to 1 at each level-up, then advanced modulo 10, so it counts 1..9 and stops at 0.
		/// </summary>
		private const int INFOP_LVUP_FRAME = 5;

		/// <summary>
		/// Starts at 1 on the first level-up and then grows every frame; DynamicRender eases the
		/// rising marker with it.
		/// </summary>
		private const int INFOP_LVUP_TFRAME = 6;

		/// <summary>
		/// Body animation counter. DynamicRender subtracts 5 and clamps at 0, so the animation
		/// holds its first frame for 5 frames.
		/// </summary>
		private const int INFOP_ANIM = 7;

		/// <summary>
		/// Index in infoLine_ of the upper of the two visible lines.
		/// </summary>
		private const int INFOP_CURRENT_LINE = 8;

		private const int INFOP_LINE_SCROLL = 9;

		/// <summary>
		/// Length of each info_ row.
		/// </summary>
		private const int INFOP_END = 10;

		/// <summary>
		/// Pixel height of one message line; a scroll step of INFOP_LINE_SCROLL ends when it reaches this
		/// value.
		/// </summary>
		private const int LINESCROLL_STEP = 20;

		/// <summary>
		/// Result types choose the heading text. LOSE, RETREAT, FAILED_ESCORT and TIMELIMIT count
		/// as failures: they get jingle 5 and keep the current BGM.
		/// </summary>
		public const int RESULTTYPE_BATTLE_WIN = 0;

		public const int RESULTTYPE_BATTLE_LOSE = 1;

		public const int RESULTTYPE_BATTLE_RETREAT = 2;

		/// <summary>
		/// Clearing a quest also changes the quest's state, removes it from the quest list, and
		/// lets Finish restore the earlier BGM.
		/// </summary>
		public const int RESULTTYPE_QUEST_CLEAR = 3;

		public const int RESULTTYPE_FIELD_CLEAR = 4;

		public const int RESULTTYPE_FAILED_ESCORT = 5;

		public const int RESULTTYPE_TIMELIMIT = 6;

		/// <summary>
		/// Init discards low-priority drops until no more than this many remain; they are drawn as
		/// two columns of two rows.
		/// </summary>
		public const int DROPITEM_MAX = 4;

		/// <summary>
		/// Either STATE_START or STATE_NORMAL; only ChangeState changes it.
		/// </summary>
		public int state_;

		/// <summary>
		/// Frames since the last ChangeState. It advances only when no dialog is open and this form
		/// is on top.
		/// </summary>
		private int frame_;

		/// <summary>
		/// Each element is object[]{Character, JInteger experience, FieldUnit or null}. Index i
		/// matches rows i of info_, infoLine_ and lvupBonus_.
		/// </summary>
		public Vector fighters_ = new Vector();

		public Vector planes_ = new Vector();

		/// <summary>
		/// Total shown at the top right, already scaled by SetExp.
		/// </summary>
		public int exp_;

		/// <summary>
		/// While positive, _update counts it down and skips everything after the frame counter.
		/// </summary>
		public int wait_;

		public int[][] info_;

		/// <summary>
		/// Per fighter, eight status gains summed over every level-up on this screen.
		/// </summary>
		public int[][] lvupBonus_;

		/// <summary>
		/// Each entry is int[]{fighter index, kind, age}. _update ages it every step and drops it
		/// at 20.
		/// </summary>
		public Vector effects_;

		public Vector items_ = new Vector();

		/// <summary>
		/// Per fighter, the lines shown in the blue box. Slot 0 is null and stands for the status
		/// row; AddMessage appends text after it.
		/// </summary>
		public Vector[] infoLine_;

		/// <summary>
		/// Jingle to play on the first step that reaches the jingle check; -1 means none.
		/// </summary>
		public int jingle_;

		/// <summary>
		/// Becomes true once every fighter is in mode 2 and stays true. It shows the prompt and
		/// lets a confirm press apply the drops.
		/// </summary>
		public bool fin_;

		public AreaData field_;

		public StageData stage_;

		public Quest quest_;

		public int resultType_ = 0;

		/// <summary>
		/// Form to switch to when the screen closes; null makes the form pop instead.
		/// </summary>
		public FormBase next_;

		/// <summary>
		/// BGM that was playing before this screen switched to BGM 20. Finish restores it only
		/// after a quest clear.
		/// </summary>
		private int backupBgm_;

		/// <summary>
		/// Created in Init and disposed in Finish.
		/// </summary>
		private Offscreen offscreen_;

		public ResultForm() : base(10)
        {
			// Only the lists and next_ are cleared here; the per-fighter arrays wait for Init.
			this.Reset();
			apdat_ = AppData.GetInstance();
		}

		public override string ToString()
        {
			return "ResultForm";
		}

        /// <summary>
        /// Builds the per-fighter state, condenses the drop list to at most DROPITEM_MAX packs,
        /// picks the jingle and creates the offscreen.
        /// </summary>
        public override bool Init()
        {
            base.Init();
            info_ = JTool.MakeArray<int[][]>(new int[] {
                this.fighters_.Size(),
                INFOP_END
            });
            infoLine_ = new Vector[this.fighters_.Size()];
            for (int i = 0; i < this.fighters_.Size(); i++)
            {
                object[] fighter = (object[])this.fighters_.ElementAt(i);
                Character character = (Character)fighter[0];
                // Mercenaries get no experience. For example, an award of 150 at a ratio of 120
                // gives 150 * 120 / 100 = 180 in both INFOP_EXP and INFOP_EXP_BUF.
                if (character != null && !character.IsMercenary())
                {
                    this.info_[i][INFOP_EXP] = (this.info_[i][INFOP_EXP_BUF] = ((JInteger)fighter[1]).IntValue() * this.apdat_.GetReviseExpRatio() / 100);
                }
                this.infoLine_[i] = new Vector();
                // The null first entry makes the status row the first line. A size of 2 or more
                // later means messages were added.
                this.infoLine_[i].AddElement(null);
            }
            this.lvupBonus_ = JTool.MakeArray<int[][]>(new int[] {
                this.fighters_.Size(),
                8
            });
            this.fin_ = false;
            this.effects_ = new Vector();
            int mergedAmount = 0;
            // Walks backwards so that RemoveElementAt does not skip the next pack. Category 4
            // drops are summed by their data_[0][0]; for example, 50 and 30 become a single item
            // (20, 0) pack with option 80 placed at the head.
            for (int i = this.items_.Size()-1; i >= 0; i--)
            {
                DataPack pack = (DataPack)this.items_.ElementAt(i);
                Item item = pack.GetItem();
                if (item != null && item.GetCategoryId() == 4)
                {
                    mergedAmount += item.GetData().data_[0][0];
                    this.items_.RemoveElementAt(i);
                }
            }
            if (mergedAmount > 0)
            {
                DataPack mergedPack = new DataPack();
                mergedPack.Init(this.apdat_.GetItem(20, 0));
                mergedPack.SetOption(mergedAmount);
                this.items_.InsertElementAt(mergedPack, 0);
            }
            DataPack firstId20Pack = null;
            DataPack firstId10Pack = null;
            // Keeps only the first pack of id 20 and the first of id 10, adding the counts of
            // later ones into its opt_[0], where a missing opt_ counts as one. i-- re-checks the
            // slot that the next element shifts into.
            for (int i = 0; i < this.items_.Size(); i++)
            {
                DataPack pack = (DataPack)this.items_.ElementAt(i);
                Item item = pack.GetItem();
                if (item != null)
                {
                    if (item.GetData().id_ == 20)
                    {
                        if (firstId20Pack == null)
                        {
                            firstId20Pack = pack;
                        }
                        else
                        {
                            firstId20Pack.SetOption(((firstId20Pack.opt_ == null) ? 1 : firstId20Pack.opt_[0]) + ((pack.opt_ == null) ? 1 : pack.opt_[0]));
                            this.items_.RemoveElementAt(i--);
                        }
                    }
                    else if (item.GetData().id_ == 10)
                    {
                        if (firstId10Pack == null)
                        {
                            firstId10Pack = pack;
                        }
                        else
                        {
                            firstId10Pack.SetOption(((firstId10Pack.opt_ == null) ? 1 : firstId10Pack.opt_[0]) + ((pack.opt_ == null) ? 1 : pack.opt_[0]));
                            this.items_.RemoveElementAt(i--);
                        }
                    }
                }
            }
            // Removes one pack per pass. Priority is priority_ * 100 + rank, and a pack without an
            // item scores 0. For example, 302 and 105 leave the 105 pack to be dropped; ties are
            // broken at random.
            while (this.items_.Size() > DROPITEM_MAX)
            {
                int lowest = int.MaxValue;
                for (int i = 0; i < this.items_.Size(); i++)
                {
                    DataPack pack = (DataPack)this.items_.ElementAt(i);
                    Item item = pack.GetItem();
                    int priority = (item == null) ? 0 : (item.GetData().priority_ * 100 + item.GetRank());
                    if (priority < lowest)
                    {
                        lowest = priority;
                    }
                }
                Vector candidates = new Vector();
                for (int i = 0; i < this.items_.Size(); i++)
                {
                    DataPack pack = (DataPack)this.items_.ElementAt(i);
                    Item item = pack.GetItem();
                    int priority = (item == null) ? 0 : (item.GetData().priority_ * 100 + item.GetRank());
                    if (priority == lowest)
                    {
                        candidates.AddElement(pack);
                    }
                }
                int index = main.Util.Random(candidates.Size());
                DataPack removed = (DataPack)candidates.ElementAt(index);
                this.items_.RemoveElement(removed);
            }
            this.jingle_ = -1;
            // Same failure set that _update uses to keep the current BGM.
            if (this.resultType_ == RESULTTYPE_BATTLE_LOSE || this.resultType_ == RESULTTYPE_BATTLE_RETREAT || this.resultType_ == RESULTTYPE_FAILED_ESCORT || this.resultType_ == RESULTTYPE_TIMELIMIT)
            {
                this.jingle_ = 5;
            }
            this.backupBgm_ = -1;
            // DynamicRender paints the contents, and GetLayout sizes the image to the game view.
            this.offscreen_ = Offscreen.CreateOffscreen(this.DynamicRender, null, this.GetLayout, 0);
            return true;
        }

        private void GetLayout(out int width, out int height, out Image.Format format, out Image.Filter filterMode)
        {
            width = this.view_.GetGameWidth();
            height = this.view_.GetGameHeight();
            format = Image.Format.RGBA8;
            filterMode = Image.Filter.Nearest;
        }

        /// <summary>
        /// Paints the whole screen into the offscreen image. If the image already has content and
        /// the form is not active, it returns false without drawing.
        /// </summary>
        private bool DynamicRender(Graphics g, Offscreen offscreen)
        {
            if (!offscreen.IsEmpty && !this.Active())
            {
                return false;
            }
            bool visible = true;
            int alpha = 255;
            // For the first 10 frames of STATE_START only the backgrounds and the bottom panel are
            // drawn. The fade itself is applied in Draw, so alpha stays 255 here.
            if (this.state_ == STATE_START && this.frame_ < 10)
            {
                visible = false;
            }
            int baseY = 0;
            this.apdat_.DrawSebRepeat(g, this.apdat_.resResult_, 0, 0, 0, 0, this.view_.GetGameWidth(), this.view_.GetGameHeight());
            this.apdat_.resResult_.DrawSeb(g, this.view_.GetGameWidth() / 2, 1f, 4, 0);
            if (visible)
            {
                string text = string.Empty;
                // The quest and field headings read quest_ and field_, so Start must have set them
                // for those types.
                switch (this.resultType_)
                {
                case RESULTTYPE_BATTLE_WIN:
                    text = "战斗胜利！";
                    break;
                case RESULTTYPE_BATTLE_LOSE:
                    text = "战斗失败…";
                    break;
                case RESULTTYPE_BATTLE_RETREAT:
                    text = "离开了战域";
                    break;
                case RESULTTYPE_QUEST_CLEAR:
                    text = "『" + this.quest_.GetName() + "』完成！";
                    break;
                case RESULTTYPE_FIELD_CLEAR:
                    text = "『" + this.field_.name_ + "』通过！";
                    break;
                case RESULTTYPE_FAILED_ESCORT:
                    text = "『" + this.quest_.GetName() + "』失败";
                    break;
                case RESULTTYPE_TIMELIMIT:
                    text = "时间用尽…";
                    break;
                }
                g.SetColor(255, 255, 255);
                g.DrawString(text, this.view_.GetGameWidth() / 2, 8f, 2);
            }
            if (visible)
            {
                int expY = 30;
                int expX = this.view_.GetGameWidth() - 86;
                this.apdat_.resCom_.DrawSeb(g, expX, expY, 66);
                // An extra marker appears only when the experience ratio is above 100.
                if (this.apdat_.GetReviseExpRatio() > 100)
                {
                    this.apdat_.resCom_.DrawSebAnchor(g, expX + 20, expY + 5, 54, 2, 4);
                }
                g.SetColor(255, 255, 255);
                g.DrawString(MyFormBase.Comma(this.exp_), expX + 19 + 6, expY);
            }
            int frameX = 5;
            int frameY = 45;
            int frameWidth = this.view_.GetGameWidth() - 10;
            int frameHeight = this.view_.GetGameHeight() - 101;
            g.SetColor(205, 205, 192);
            g.DrawRect2(frameX, frameY, frameWidth, frameHeight);
            this.apdat_.DrawSebRepeat(g, this.apdat_.resResult_, frameX + 1, frameY + 1, 6, 0, frameWidth - 2, frameHeight - 2);
            // Blends the field emblem in faintly: with alpha 255 the weights are 32 and 223.
            g.PushRenderMode(1, 32 * alpha / 255, 255 - 32 * alpha / 255);
            this.apdat_.resField_.DrawSeb(g, frameX + frameWidth / 2, frameY + frameHeight / 2, 49, 0);
            g.PopRenderMode();
            int lineTop = frameY + 7;
            int lineHeight = 45;
            if (visible)
            {
                baseY = lineTop;
                // At most the first three fighters are drawn, 45 pixels apart, with a separator
                // above every row after the first.
                for (int i = 0; i < 3; i++)
                {
                    if (i < this.fighters_.Size())
                    {
                        object[] fighter = (object[])this.fighters_.ElementAt(i);
                        int[] info = this.info_[i];
                        int x = 20;
                        int y = baseY + i * lineHeight;
                        if (i != 0)
                        {
                            g.SetColor(AppData.COLOR_LINE);
                            g.DrawLine(frameX + 3, y - 7, frameX + frameWidth - 3 - 1, y - 7, 1f);
                        }
                        y += 5;
                        Character character = (Character)fighter[0];
                        int humanX = x;
                        int humanY = y + 31;
                        // Switches to a different body motion once the fighter has levelled up at
                        // least once; INFOP_ANIM was reset to 0 at the first level-up.
                        int motion = (info[INFOP_LVUP] == 0) ? 2 : 5;
                        int bodyFrame = this.apdat_.GetBodyFrame(motion, AppData.ClampMin(info[INFOP_ANIM] - 5, 0));
                        this.apdat_.DrawHuman(g, humanX, humanY, motion, bodyFrame, character.id_, 0, 0, -1);
                        x += 15;
                        g.SetColor(30, 30, 30);
                        g.DrawString(character.name_, x, y);
                        x += 77;
                        this.apdat_.resCom_.DrawSeb(g, x, y + 4, 10);
                        x += 16;
                        int jump = 0;
                        // INFOP_LVUP_FRAME cycles 1..9 after a level-up and makes the level number hop.
                        if (info[INFOP_LVUP_FRAME] > 0)
                        {
                            jump = main.Util.Easing2(0, 10, 10, info[INFOP_LVUP_FRAME], 80);
                        }
                        this.apdat_.DrawNumImage(g, 88, character.level_, x, y - jump, 0, 0);
                        x += 16;

                        // Mercenaries get no gauge and no remaining-experience number.
                        if (!character.IsMercenary())
                        {
                            int gaugeX = x + 10;
                            int gaugeWidth = 0;
                            this.apdat_.resCom_.DrawSeb(g, gaugeX, y + 1, 66);
                            gaugeX += 18;
                            gaugeWidth = this.view_.GetGameWidth() - 15 - 32 - gaugeX;
                            this.apdat_.DrawExpGauge(g, gaugeX, y, gaugeWidth, character.exp_, character.GetNextExp(), 0L);

                            int numX = gaugeX + gaugeWidth + 2;
                            int numY = y + 1;
                            // The remaining experience is shown only in mode 0 and slides 10
                            // pixels in from the left over 10 frames.
                            if (this.state_ == STATE_NORMAL && info[INFOP_MODE] == 0)
                            {
                                numX += Graph.Easing(-10, 0, 10, info[INFOP_FRAME], 80);
                                this.apdat_.DrawNumImage(g, 35, ";", info[INFOP_EXP_BUF], string.Empty, numX, numY, 0f, 0);
                            }
                        }
                        y += 17;
                        x = 35;
                        int boxLeft = x;
                        int boxRight = frameX + frameWidth - 4;
                        g.SetColor(144, 142, 141);
                        apdat_.FillArcRect(g, boxLeft, y - 3, boxRight - boxLeft, 17, 4);
                        g.SetColor(5, 35, 64);
                        apdat_.FillArcRect(g, boxLeft + 1, y - 3 + 1, boxRight - boxLeft - 2, 15, 3);
                        g.SetColor(8, 82, 150);
                        apdat_.FillArcRect(g, boxLeft + 2, y - 3 + 2, boxRight - boxLeft - 3, 14, 2);
                        // Clips to the 16-pixel box, so a line that scrolls out of it is hidden.
                        g.SetClip(0f, y - 2, this.view_.GetGameWidth(), 16f);
                        // Draws the current line and the next one 20 pixels lower, and both move
                        // up as INFOP_LINE_SCROLL grows.
                        for (int j = 0; j < 2; j++)
                        {
                            if (info[INFOP_CURRENT_LINE] + j >= this.infoLine_[i].Size())
                            {
                                break;
                            }
                            string line = (string)this.infoLine_[i].ElementAt(info[INFOP_CURRENT_LINE] + j);
                            // INFOP_LINE_SCROLL scrolls both lines up by up to 20 pixels before INFOP_CURRENT_LINE
                            // moves to the next line.
                            int lineY = y + j * LINESCROLL_STEP - info[INFOP_LINE_SCROLL];
                            if (line == null)
                            {
                                // Each main status gets an icon at 0.67 scale. Before any level-up
                                // it shows the current value; afterwards it shows only positive
                                // gains, in yellow as "+n", so unchanged statuses stay blank.
                                for (int k = 0; k < Character.MAIN_STATUS.Length; k++)
                                {
                                    int[] area = this.apdat_.GetEvenlyDivisionArea(boxLeft + 3, boxRight - 1, 0, k, Character.MAIN_STATUS.Length);
                                    int status = Character.MAIN_STATUS[k];
                                    g.PushMatrix(Matrix.Scale(0.67f, 0.67f, 0f, 0f));
                                    this.apdat_.resCom_.DrawSeb(g, area[0] - 1, lineY + 1, 86, Character.STATUSICONS[status]);
                                    g.PopMatrix();
                                    area[0] += 8;
                                    g.PushFont(8);
                                    if (info[INFOP_LVUP] > 0)
                                    {
                                        if (this.lvupBonus_[i][status] > 0)
                                        {
                                            g.SetColor(255, 255, 0);
                                            g.DrawString("+" + this.lvupBonus_[i][status], area[0] + (area[1] - area[0]) / 2, lineY + 2 + main.Util.Easing2(0, -2, 4, info[INFOP_LVUP_FRAME], 0), 2);
                                        }
                                    }
                                    else
                                    {
                                        g.SetColor(255, 255, 255);
                                        g.DrawString(character.GetStatus(status), area[0] + (area[1] - area[0]) / 2, lineY + 2, 2);
                                    }
                                    g.PopFont();
                                }
                            }
                            else
                            {
                                g.SetColor(255, 255, 255);
                                g.DrawString(line, boxLeft + (boxRight - boxLeft) / 2, lineY, 2);
                            }
                        }
                        g.ClearClip();
                        if (info[INFOP_LVUP_TFRAME] > 0)
                        {
                            this.apdat_.resCom_.DrawSebAnchor(g, humanX + 8, humanY - 20 - Graph.Easing(-10, 24, 12, info[INFOP_LVUP_TFRAME], 80), 11, 2);
                        }
                    }
                }
                if (this.fin_)
                {
                    // Advances the prompt animation each time the image is painted.
                    this.apdat_.resCom_.seb[42].Frame();
                    this.apdat_.resCom_.DrawSeb(g, frameX + frameWidth - 6, frameY + frameHeight - 3, 42);
                }
            }
            if (this.state_ == STATE_START)
            {
                g.SetRenderMode();
            }
            baseY = this.view_.GetGameHeight() - 51;
            // The bottom panel slides up from 10 pixels below the screen over the first 10 frames
            // of STATE_START.
            if (this.state_ == STATE_START)
            {
                baseY = Graph.Easing(this.view_.GetGameHeight() + 10, baseY, 10, this.frame_ - 1, 80);
            }
            this.apdat_.resResult_.DrawSeb(g, 2f, baseY, 2, 0);
            this.apdat_.resResult_.DrawSeb(g, 0f, baseY - 8, 1, 0);
            if (visible)
            {
                for (int l = 0; l < this.items_.Size(); l++)
                {
                    DataPack pack = (DataPack)this.items_.ElementAt(l);
                    // Item l goes to column l / 2 and row l % 2; for example, item 3 sits in the
                    // right column, lower row.
                    int[] area = this.apdat_.GetEvenlyDivisionArea(10, this.view_.GetGameWidth() - 10, 0, l / 2, 2);
                    int itemX = area[0];
                    int itemY = baseY + 14 + l % 2 * 18;
                    this.apdat_.resResult_.DrawSeb(g, itemX, itemY - 2,3);
                    if (pack.type_ == DataPack.TYPE_ITEM)
                    {
                        Item item = pack.GetItem();
                        this.apdat_.DrawIcon(g, itemX + 1, itemY - 1, item, false, true);
                        g.SetColor(255, 255, 255);
                        // A count is appended only when the option is above 1.
                        if (pack.opt_ != null && pack.opt_[0] > 1)
                        {
                            g.DrawString(item.GetName() + " " + item.GetNumText(pack.opt_[0]),itemX + 20,itemY);
                        }
                        else
                        {
                            g.DrawString(item.GetName(), itemX + 20, itemY);
                        }
                    }
                    else if (pack.type_ == DataPack.TYPE_PARTS)
                    {
                        Parts parts = pack.GetParts();
                        this.apdat_.DrawIcon(g, itemX, itemY - 2, parts, false, true, true, true, null);
                        g.SetColor(255, 255, 255);
                        g.DrawString(parts.GetName(), itemX + 20, itemY);
                    }
                }
            }
            if (visible)
            {
                for (int m = 0; m < this.effects_.Size(); m++)
                {
                    int[] effect = (int[])this.effects_.ElementAt(m);
                    // Only kind 0 is drawn, at its fighter's row, and only while its age is below
                    // the sprite's frame count.
                    if (effect[1] == 0)
                    {
                        int effectY = lineTop + effect[0] * lineHeight;
                        int effectFrame = effect[2];
                        if (effectFrame < this.apdat_.resCom_.seb[154].GetMaxFrame())
                        {
                            this.apdat_.resCom_.DrawSeb(g, 88f, effectY + 6, 154, effectFrame);
                        }
                    }
                }
            }
            return true;
        }

		/// <summary>
		/// In debug builds, holding the key runs 20 steps per call, or 400 with the second key. The
		/// loop stops as soon as this form is no longer on top, such as after it pops.
		/// </summary>
		public override bool Update()
		{
			base.Update();
			int loops = 1;
			if (Config.DEBUG && canvas_.CheckKeyState(16))
			{
				loops = 20;
				if (canvas_.CheckKeyState(32))
				{
					loops = 400;
				}
			}
			for (int i = 0; i < loops; i++)
			{
				if (!this.apdat_.IsTopForm(this))
				{
					break;
				}
				this._update(i);
			}
			this.SetStateSoftLabel();
			return true;
		}

		/// <summary>
		/// Runs one logic step. It returns early, doing nothing, while a dialog is open; the frame
		/// counter still advances when another form is current.
		/// </summary>
		private bool _update(int frameCount)
		{
			if (this.dialog_ != null)
			{
				return true;
			}
			// Extra debug steps stop once another form is on top.
			if (frameCount > 0 && this.formMan_.GetTopForm() != this)
			{
				return false;
			}
			this.frame_ = (this.frame_ + 1) % int.MaxValue;
			if (this.formMan_.GetCurrentForm() != this)
			{
				return true;
			}
			if (this.wait_ > 0)
			{
				this.wait_--;
				return true;
			}
			// For non-failure results it records the playing BGM once (the last match in
			// AppData.BGM order wins) and then requests BGM 20 every step.
			if (this.resultType_ != RESULTTYPE_BATTLE_LOSE && this.resultType_ != RESULTTYPE_BATTLE_RETREAT && this.resultType_ != RESULTTYPE_FAILED_ESCORT && this.resultType_ != RESULTTYPE_TIMELIMIT)
			{
				if (this.backupBgm_ == -1)
				{
					for (int i = 0; i < AppData.BGM.Length; i++)
					{
						if (this.apdat_.resSound_.sound[AppData.BGM[i]].GetState() == 2)
						{
							this.backupBgm_ = AppData.BGM[i];
						}
					}
				}
				this.apdat_.PlayBgm(20);
			}
			if (this.jingle_ != -1)
			{
				this.apdat_.PlayJingle(this.jingle_, 5);
				this.jingle_ = -1;
			}
			if (this.state_ == STATE_START)
			{
				// Leaves STATE_START after 20 frames, or earlier on a confirm press.
				if (this.frame_ >= 20 || this.canvas_.CheckKeyPulse(1048576))
				{
					this.ChangeState(STATE_NORMAL);
				}
				else
				{
					this.formMan_.DrawAllForms();
				}
			}
			else if (this.state_ == STATE_NORMAL)
			{
				if (!this.fin_)
				{
					this.fin_ = true;
					for (int i = 0; i < this.fighters_.Size(); i++)
					{
						int[] info = this.info_[i];
						if (info[INFOP_MODE] != 2)
						{
							this.fin_ = false;
						}
					}
				}
				// A confirm press after all fighters finish adds each pack to stock, counting 1
				// when opt_ is missing. Category 3 items also add count * data_[0][0] to save slot
				// 46. The quest is then closed, and the form either leaves or switches to next_.
				if (this.fin_ && this.canvas_.CheckKeyPulse(1048576))
				{
					for (int i = 0; i < this.items_.Size(); i++)
					{
						DataPack pack = (DataPack)this.items_.ElementAt(i);
						if (pack.type_ == DataPack.TYPE_ITEM)
						{
							Item item = pack.GetItem();
							int count = 1;
							if (pack.opt_ != null)
							{
								count = pack.opt_[0];
							}
							item.AddStock(count);
							if (item.GetCategoryId() == 3)
							{
								this.apdat_.save_.ints[46] += count * item.GetData().data_[0][0];
							}
						}
						else if (pack.type_ == DataPack.TYPE_PARTS)
						{
							Parts parts = pack.GetParts();
							this.apdat_.AddStockParts(parts);
						}
					}
					if (this.resultType_ == RESULTTYPE_QUEST_CLEAR)
					{
						this.quest_.ChangeState(3);
						this.apdat_.questList_.RemoveElement(this.quest_);
					}
					if (this.next_ == null)
					{
						return base.Pop();
					}
					return this.formMan_.ChangeCurrentForm(this.next_);
				}
				else
				{
					// A confirm press while the drain is still running speeds it up.
					bool skip = this.canvas_.CheckKeyPulse(1048576);
					for (int i = 0; i < this.fighters_.Size(); i++)
					{
						object[] fighter = (object[])this.fighters_.ElementAt(i);
						int[] info = this.info_[i];
						Character character = (Character)fighter[0];
						info[INFOP_ANIM]++;
						if (info[INFOP_LVUP_FRAME] > 0)
						{
							info[INFOP_LVUP_FRAME] = (info[INFOP_LVUP_FRAME] + 1) % 10;
						}
						if (info[INFOP_LVUP_TFRAME] > 0)
						{
							info[INFOP_LVUP_TFRAME]++;
						}
						// Normally runs one step per fighter per frame. With skip it repeats until
						// the fighter reaches mode 2, so the drain and message scrolling finish in
						// one frame.
						while (true)
						{
							info[INFOP_FRAME]++;
							if (info[INFOP_MODE] == 0)
							{
								if (info[INFOP_FRAME] < 20)
								{
									// Mercenaries skip the 20-frame delay; with an empty buffer
									// they finish on their first step.
									if (skip || character.IsMercenary())
									{
										info[INFOP_FRAME] = 20;
									}
								}
								if (info[INFOP_FRAME] >= 20)
								{
									// Each step moves at most nextExp / 20 (at least 1), or three
									// times that on skip, limited to the buffer, and never past
									// the next level. For example, with nextExp 400, exp_ 380 and
									// 100 buffered, 20 is moved and the character levels up with
									// exp_ back at 0. When nextExp is -1, the whole buffer is
									// discarded and no experience is added.
									long amount = info[INFOP_EXP_BUF];
									long nextExp = character.GetNextExp();
									if (nextExp != -1L)
									{
										amount = AppData.ClampMax(amount, AppData.ClampMin(nextExp / 20L, 1L));
										if (skip)
										{
											amount = AppData.ClampMax(amount * 3L, info[INFOP_EXP_BUF]);
											amount = AppData.ClampMax(amount, nextExp);
										}
									}
									if (nextExp != -1L)
									{
										amount = AppData.ClampMax(amount, nextExp - character.exp_);
									}
									info[INFOP_EXP_BUF] -= (int)amount;
									if (nextExp != -1L)
									{
										character.exp_ += amount;
										// Snapshots all eight statuses before LevelUp so the gains
										// can be added into lvupBonus_ afterwards.
										if (character.level_ < character.GetLevelMax() && character.exp_ >= nextExp)
										{
											int[] oldStatus = new int[8];
											for (int j = 0; j < oldStatus.Length; j++)
											{
												oldStatus[j] = character.GetStatus(j);
											}
											character.exp_ -= nextExp;
											character.LevelUp();
											if (character.GetNextJobLevel() == character.level_)
											{
												this.AddMessage(character, "可以转职了！！");
											}
											this.apdat_.PlaySe(6);
											info[INFOP_LVUP]++;
											info[INFOP_LVUP_FRAME] = 1;
											if (info[INFOP_LVUP] == 1)
											{
												info[INFOP_ANIM] = 0;
												info[INFOP_LVUP_TFRAME] = 1;
											}
											// Starts a kind 0 effect at this fighter's row with
											// age 0.
											this.effects_.AddElement(new int[]{i,0,0});
											for (int j = 0; j < oldStatus.Length; j++)
											{
												amount = character.GetStatus(j) - oldStatus[j];
												this.lvupBonus_[i][j] += (int)amount;
											}
										}
										// At the maximum level experience stays at 0.
										if (character.level_ >= character.GetLevelMax())
										{
											character.exp_ = 0L;
										}
									}
									// With the buffer empty, the fighter finishes at once, or goes
									// to mode 1 first if messages follow the status row.
									if (info[INFOP_EXP_BUF] <= 0)
									{
										info[INFOP_MODE] = 2;
										info[INFOP_FRAME] = 0;
										if (this.infoLine_[i].Size() >= 2)
										{
											info[INFOP_MODE] = 1;
										}
									}
								}
							}
							else if (info[INFOP_MODE] == 1)
							{
								int waitFrames = 5;
								int interval = 40;
								// Once the last line is shown, the fighter waits 5 frames and then
								// finishes. Otherwise each line scrolls 2 pixels per frame, and
								// then INFOP_FRAME is set 40 frames back as a pause.
								if (info[INFOP_FRAME] == waitFrames && info[INFOP_CURRENT_LINE] >= this.infoLine_[i].Size() - 1)
								{
									info[INFOP_MODE] = 2;
									info[INFOP_FRAME] = 0;
								}
								else if (info[INFOP_FRAME] >= waitFrames)
								{
									info[INFOP_LINE_SCROLL] += 2;
									if (info[INFOP_LINE_SCROLL] >= LINESCROLL_STEP)
									{
										info[INFOP_CURRENT_LINE]++;
										info[INFOP_LINE_SCROLL] = 0;
										info[INFOP_FRAME] = waitFrames - interval;
									}
								}
							}
							// Without skip one step is enough; with skip the loop stops only once
							// the fighter is done.
							if (!skip || info[INFOP_MODE] == 2)
							{
								break;
							}
						}
					}
				}
			}
			// Walks backwards so removing an expired effect does not skip the next one.
			for (int i = this.effects_.Size() - 1; i >= 0; i--)
			{
				int[] effect = (int[])this.effects_.ElementAt(i);
				effect[2] = effect[2] + 1;
				if (effect[2] >= 20)
				{
					this.effects_.RemoveElementAt(i);
				}
			}
			return true;
		}

		/// <summary>
		/// Copies the offscreen image to the screen. During STATE_START alpha eases from 0 to 255
		/// over 10 frames, and the render mode is reset afterwards.
		/// </summary>
		public override void Draw(Graphics g)
		{
			base.Draw(g);
			int alpha = 255;
			if (this.state_ == STATE_START)
			{
				alpha = Graph.Easing(0, 255, 10, this.frame_, 0);
				g.SetRenderMode(1, alpha, 255 - alpha);
			}
			g.DrawImage(this.offscreen_.Image, 0f, 0f, 0, 0, this.view_.GetGameWidth(), this.view_.GetGameHeight());
			g.SetRenderMode();
			GameView.AddTouch(2);
		}

		public override bool Resume()
		{
			base.Resume();
			return true;
		}

		public override bool Finish()
		{
			base.Finish();
			// The BGM saved by _update is restored only after a quest clear.
			if (this.backupBgm_ != -1 && this.resultType_ == RESULTTYPE_QUEST_CLEAR)
			{
				this.apdat_.PlayBgm(this.backupBgm_);
			}
			if (this.offscreen_ != null)
			{
				this.offscreen_.Dispose();
			}
			this.offscreen_ = null;
			this.Reset();
			return true;
		}

		/// <summary>
		/// Reset runs first, so any earlier fighters and drops are cleared. Units, experience and
		/// items must be added after this call and before Init.
		/// </summary>
		public void Start(FormBase next, int resultType, AreaData field, StageData stage, Quest quest)
		{
			this.Reset();
			this.next_ = next;
			this.resultType_ = resultType;
			this.field_ = field;
			this.stage_ = stage;
			this.quest_ = quest;
		}

		/// <summary>
		/// Clears only the fighter and item lists and next_.
		/// </summary>
		public void Reset()
		{
			this.fighters_.RemoveAllElements();
			this.items_.RemoveAllElements();
			this.next_ = null;
		}

		/// <summary>
		/// Resets frame_ and closes any dialog, so the new state starts counting from 0.
		/// </summary>
		public void ChangeState(int state)
		{
			this.SetStateSoftLabel(state);
			this.frame_ = 0;
			this.dialog_ = null;
			this.state_ = state;
		}

		public void SetStateSoftLabel()
		{
			this.SetStateSoftLabel(this.state_);
		}

		public void SetStateSoftLabel(int state)
		{
			// The state must be 0 or 1, the only rows of softLabels_.
			int[] labels = ResultForm.softLabels_[state];
			if (labels != null)
			{
				base.SetSoftLabel(AppData.softLabels_[labels[0]], AppData.softLabels_[labels[1]], null, null);
			}
		}

		public void AddUnit(FieldUnit unit, int exp)
		{
			// The pilot comes first, because Init, DynamicRender and _update read the Character at
			// slot 0.
			this.fighters_.AddElement(new object[]
			{
				unit.fighter_.pilot_,
				new JInteger(exp),
				unit
			});
		}

		public void AddPilot(Character pilot, int exp)
		{
			this.fighters_.AddElement(new object[]
			{
				pilot,
				new JInteger(exp),
				null
			});
		}

		/// <summary>
		/// Scales by the experience ratio with integer division; for example, 500 at a ratio of 150
		/// gives 750.
		/// </summary>
		public void SetExp(int exp)
		{
			this.exp_ = exp * this.apdat_.GetReviseExpRatio() / 100;
		}

		public void AddItem(DataPack data)
		{
			this.AddItem(data, false);
		}

		/// <summary>
		/// With head set, the pack goes before the existing drops instead of after them.
		/// </summary>
		public void AddItem(DataPack data, bool head)
		{
			if (head)
			{
				this.items_.InsertElementAt(data, 0);
			}
			else
			{
				this.items_.AddElement(data);
			}
		}

		/// <summary>
		/// Appends msg to the lines of every fighter whose Character is chara. infoLine_ must
		/// already exist, so it only works after Init.
		/// </summary>
		private void AddMessage(Character chara, string msg)
		{
			for (int i = 0; i < this.fighters_.Size(); i++)
			{
				object[] fighter = (object[])this.fighters_.ElementAt(i);
				if (chara == fighter[0])
				{
					this.infoLine_[i].AddElement(msg);
				}
			}
		}
	}
}
