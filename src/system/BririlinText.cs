/*
 * Maps interface strings to English display text when the game is not running in Japanese. LT
 * first asks Language.TranslateText. If that gives nothing new, it returns the text unchanged when
 * Language.Japanese() is true, and otherwise searches a built-in table of source/English pairs.
 * Before the first table search, every table entry goes through a newline-to-<br> replacement, and
 * each input gets the same replacement before comparison, so a source written with either form can
 * match. The overloads with an argument translate first and then pass the result and the argument
 * to the two-argument StringUtil.Replace.
 */
namespace system
{
	using bririlin.unity.util;
	using java.lang;
	
	/// <summary>
	/// Stateless apart from the static table and its one-time conversion flag; all members are
	/// static.
	/// </summary>
	public class BririlinText
	{
		/// <summary>
		/// Stays false until the first call that reaches the table. It is set after the in-place
		/// conversion so that conversion runs at most once per process, and it is never reset.
		/// </summary>
		private static bool convertTranslateTable_;

		/// <summary>
		/// Each row is { source text, English text }. LT compares column 0 and returns column 1, so
		/// rows whose two columns are identical leave the text unchanged. Rows are searched in
		/// order and the first match wins, so a duplicated source such as the two "信息" rows always
		/// yields the first row's English. LT mutates this array in place, so readonly only fixes
		/// the reference, not the contents.
		/// </summary>
		private static readonly string[][] TRANSLATE_TABLE = new string[][] {
			new string[] { "画面变得宽广，<br>并且可以<co=60,100,200>横向旋转</co>！<br>", "<po=c>The display area is now larger and can also be viewed in <co=3366ff>landscape mode</co>!" },
			new string[] { "广告平安解除了！", "You've successfully removed ads from the game!" },
			new string[] { "而且还能对应画面旋转!!菜单ｰ｢系统｣-｢变更设定｣中可切换横向旋转ON/OFF。", "You can also rotate the display if your device supports it! Toggle this on or off via \"System\" > \"Options.\"" },
			new string[] { "画面改变，以新的心情<br>继续经营吧!", "Maybe the new display will offer fresh perspectives on the game! Enjoy!" },
			new string[] { "请许可通信，确认信号再重新启动。\n关闭通信时，一部分机能无法使用。", "Please ensure connections are enabled, check your signal, and restart the app. Some features may be inaccessible with connections disabled." },
			new string[] { "信息", "Message" },
			new string[] { "信息", "Message" },
			new string[] { "通信中", "Transmitting" },
			new string[] { "了解", "OK" },
			new string[] { "欢迎光临！", "Welcome!" },
			new string[] { "卖光了", "Sold Out" },
			new string[] { "呵呵呵。\n买哪个呢？", "Heh heh. Which do you want?" },
			new string[] { "通信失败", "A communication error occurred." },
			new string[] { "道具购入", "Buy Items" },
			new string[] { "阅读使用条款(必读)", "Read Terms of Use (Required)" },
			new string[] { "同意条款并前往市场", "Accept terms and go to Google Play." },
			new string[] { "购买后重开游戏就可以取得", "Restart after purchase to claim items." },
			new string[] { "去买", "Proceed" },
			new string[] { "同意并去买", "Accept terms and proceed" },
			new string[] { "报告", "Alert" },
			new string[] { "道具平安地\n送到了", "Your purchase is here!" },
			new string[] { "要进入哪家商店呢？", "Select a Shop" },
			new string[] { "庞普金商会", "Pumpkin Products" },
			new string[] { "券商店", "Ticket Shop" },
			new string[] { "哦…<br>与本部<co=60,100,200>通信失败</co>了。", "Oh, dear... We <co=60,100,200>can't seem to contact</co> corporate HQ." },
			new string[] { "请确认信号及通信状态<br>再次来电…", "Come back to the shop after checking your signal and communications status." },
			new string[] { "到时候店里就会摆上美好的商品了。", "Our usual impressive selection of products should be available to you then." },
			new string[] { "就是这样…<br>期待着您的再次光顾。", "We'll be waiting!" },
			new string[] { "这里是贩卖全世界罕见的<br>｢券｣的商店。", "Here we sell tickets--premium items not easily found anywhere else in the world." },
			new string[] { "价值不菲，请仔细思考再购买。", "They're a bit pricey, so think carefully before buying, okay?" },
			new string[] { "呵呵呵。", "Heh heh." },
			new string[] { "呵呵，<br>欢迎光临。", "Welcome!" },
			new string[] { "啊，很遗憾<br>这个已经<co=60,100,200>卖光了</co>。<br>请看看其他商品吧。", "Ah, unfortunately we're <co=60,100,200>sold out</co> of that, but please have a look at our other offerings." },
			new string[] { "券已超过最大值<0>枚。", "You can't exceed <0> tickets." },
			new string[] { "哎呀，眼光不错嘛。", "Ah, an excellent choice." },
			new string[] { "这是用<co=60,100,200>现实中的金钱购买的</co>出色的商品。", "This wonderful item can only be purchased with <co=60,100,200>actual, real-life money</co>." },
			new string[] { "小孩子要问过<co=60,100,200>监护人</co>才可以购买哦。呵呵呵。", "Children must check with a <co=60,100,200>parent or guardian</co> before making purchases." },
			new string[] { "店随时都会在的，随时都可以来哦。", "This shop will be open at all times now, so stop by anytime." },
			new string[] { "呵呵。<br>下次再来吧。", "Come again!" },
			new string[] { "<0>", "<0>" },
			new string[] { "游戏 <0>小时<1>分", "Play time: <0> hr <1> min" },
			new string[] { "试着申请", "Friend Request" },
			new string[] { "可以将全国的用户<br>登录为最多<0>人的<br>好友。<br>根据好友合计游戏时间<br>启动时可获得奖励。<br>打听朋友的ID，<br>试着申请吧。", "You can register up to <0><br>friends. You'll earn bonuses<br>at game startup based on their<br>total play time. Ask friends for<br>their IDs to add them." },
			new string[] { "昵称", "Nickname" },
			new string[] { "昵称 ", "nickname" },
			new string[] { "请输入昵称。", "Enter a nickname." },
			new string[] { "请不要输出空白。", "Nickname cannot include spaces." },
			new string[] { "有无法使用的文字。", "Contains one or more unusable characters." },
			new string[] { "好友ID", "Friend's ID" },
			new string[] { "好友ID ", "friend's ID" },
			new string[] { "请输入好友ID", "Enter your friend's ID." },
			new string[] { "恭喜您！<br>新的<co=60,100,200>好友</co>登录，得到了奖励!", "Congratulations! You get a bonus for registering a new <co=60,100,200>friend</co>!" },
			new string[] { "一起游戏，以后也会有奖励哦!", "If you both continue playing, you'll earn more bonuses in the future!" },
			new string[] { "请您<co=255,0,0>不要删除应用</co>哦。删除后好友会全部消失，无法恢复。", "By the way, <co=255,0,0>don't delete this app</co> or all of your friend data will be lost for good." },
			new string[] { "游戏之前，", "Getting Started" },
			new string[] { "请先输入您的昵称。", "Please enter your nickname." },
			new string[] { "点击这里", "Tap here" },
			new string[] { "※之后可以变更※", "It can be changed later." },
			new string[] { "OK", "OK" },
			new string[] { "输入新的昵称吧！", "Enter a new nickname." },
			new string[] { "<0>  <1>小时 <2>分", "<0>  <1> hr <2> min" },
			new string[] { "上次启动时", "Last Played" },
			new string[] { "累计", "Total:" },
			new string[] { "<0>小时<1>分", "<0> hr <1> min" },
			new string[] { "发来申请。", "has sent a friend request." },
			new string[] { "另<0>件", "<0> other(s)" },
			new string[] { "寻找好友", "Find a friend" },
			new string[] { "好友说明", "Help" },
			new string[] { "告知ID", "Share ID" },
			new string[] { "您的ID在这里(点击查看哦)", "Your ID (tap to share)" },
			new string[] { "检索在这里", "Search here" },
			new string[] { "在这里输入", "Enter here" },
			new string[] { "检索", "Search" },
			new string[] { "确认", "Message" },
			new string[] { "通过需要时间", "Approval may take time." },
			new string[] { "申请", "Request" },
			new string[] { "放弃", "Cancel" },
			new string[] { "发出了申请。", "Friend request sent to" },
			new string[] { "请等待对方通过", "Please wait for approval." },
			new string[] { "通知朋友吧", "Message" },
			new string[] { "关闭", "Close" },
			new string[] { "反映需要时间", "Updates may take time." },
			new string[] { "通过", "Approve" },
			new string[] { "拒绝", "Decline" },
			new string[] { "好友通过", "Friend Added" },
			new string[] { "好友増加", "New Friend" },
			new string[] { "<co=0070FF><0></co><br>被通过了。", "<co=0070FF><0></co><br>added." },
			new string[] { "继续游戏可取得奖励。", "You may receive bonuses." },
			new string[] { "※不会通知对方※", "The player will not be notified." },
			new string[] { "删除", "Delete" },
			new string[] { "返回", "Back" },
			new string[] { "<0>\n要删除吗?", "Delete<br><0>?" },
			new string[] { "关于好友", "About Friends" },
			new string[] { "好友奖励(<0>分)", "Friend Bonus (every <0> min)" },
			new string[] { "可从好友处获得 <co=254,233,1><0></co>小时<co=254,233,1><1></co>分 ", "You got a friend bonus of <co=254,233,1><0></co> hr <co=254,233,1><1></co> min." },
			new string[] { "(最大)", "(Max)" },
			new string[] { "收下", "Claim" },
			new string[] { "等下次", "Next Time" },
			new string[] { "取得好友奖励", "Friend Bonus" },
			new string[] { "<co=0070FF>券<0>枚</co><br>取得了。", "You got<br><co=0070FF><0> tickets</co>." },
			new string[] { "好友奖励", "Friend Bonus" },
			new string[] { "好友增加了<co=254,233,1><0>人</co>!", "New friends: <co=254,233,1><0></co>" },
			new string[] { "<co=0,128,255><0></co><br>成为了好友!", "You've added<br><co=0,128,255><0></co>!" },
			new string[] { "无法通信。|请查看设定，|过段时间再尝试。&好友可登陆<friend_max>人。", "Transmission failed. Check your settings and try again later." },
			new string[] { "请输入\n客服专用商店代码", "请输入商店代码" },
			new string[] { "商店代码", "商店代码" },
			new string[] { "接收存档", "接收存档" },
			new string[] { "请输入辅助专用\n咨询代码。", "请输入辅助专用\n咨询代码。" },
			new string[] { "咨询代码", "咨询代码" },
			new string[] { "推荐应用情报", "Recommended Apps" },
			new string[] { "前往标题画面", "Go to Title Screen" },
			new string[] { "对朋友介绍本应用", "Invite your friends!" },
			new string[] { "0P无法登陆。", "You can't register 0 points." },
			new string[] { "<0>无法登陆。", "You can't register <0>." },
			new string[] { "即将更新应用", "即将更新应用" }
		};
		
		/// <summary>
		/// Returns a display string for text and never returns null unless a caller passes null;
		/// text not found anywhere is returned as given.
		/// </summary>
		public static string LT(string text)
		{
			// An external translation takes priority over the built-in table.
			string translated = Language.TranslateText(text);
			
			// String != compares content, so a translation that comes back identical to the input
			// counts as no translation and falls through.
			if (translated != text)
			{
				return translated;
			}
			// The Japanese path returns before the table conversion, so the table stays untouched
			// if only Japanese calls occur.
			if (Language.Japanese())
			{
				return text;
			}
			
			// The replacement covers both columns, so after the first conversion, English results
			// that contained a newline carry "<br>" instead.
			if (!convertTranslateTable_)
			{
				for (int i = 0; i < TRANSLATE_TABLE.Length; i++)
				{
					for (int j = 0; j < TRANSLATE_TABLE[i].Length; j++)
					{
						TRANSLATE_TABLE[i][j] = bririlin.unity.util.StringUtil.Replace(TRANSLATE_TABLE[i][j], "\n", "<br>");
					}
				}
				convertTranslateTable_ = true;
			}
			
			// Worked example: "道具平安地\n送到了" becomes "道具平安地<br>送到了", which equals the converted
			// column 0 of its row, so "Your purchase is here!" is returned.
			string replacedText = bririlin.unity.util.StringUtil.Replace(text, "\n", "<br>");
			// Fixed at 1, the English column. The length check below skips any row with fewer than
			// two entries instead of indexing past its end.
			int index = 1;
			for (int k = 0; k < TRANSLATE_TABLE.Length; k++)
			{
				// Equals is an exact, case-sensitive match against the converted input, so
				// trailing spaces matter: "昵称" and "昵称 " are separate rows with different results.
				if (index < TRANSLATE_TABLE[k].Length && TRANSLATE_TABLE[k][0].Equals(replacedText))
				{
					return TRANSLATE_TABLE[k][index];
				}
			}
			// On a miss, the caller gets the original input back, not the newline-converted form
			// used for matching.
			return text;
		}
		
		/// <summary>
		/// Translation happens before the argument is applied, so the table must hold the template,
		/// for example "You can't exceed &lt;0&gt; tickets.", not an already filled-in string.
		/// </summary>
		public static string LT(string text, string arg)
		{
			return bririlin.unity.util.StringUtil.Replace(LT(text), arg);
		}
		
		/// <summary>
		/// Same as the string overload, with the integer turned into a string by JString.ValueOf
		/// before being passed on.
		/// </summary>
		public static string LT(string text, int arg)
		{
			return bririlin.unity.util.StringUtil.Replace(LT(text), JString.ValueOf(arg));
		}
	}
}
