/*
 * Checks BririlinText.LT: table texts come back in English, with <0> filled from the arguments and
 * markup around it kept. A Japanese UI culture gets the text unchanged.
 */
using System.Globalization;

using Xunit;

using system;

namespace tests {
	public class BririlinTextTests {
		[Fact]
		public void TranslatesTableTextsAndFillsPlaceholders() {
			Assert.Equal("Message", BririlinText.LT("信息"));
			Assert.Equal("You can't exceed 99 tickets.", BririlinText.LT("券已超过最大值<0>枚。", 99));
			Assert.Equal("<co=0070FF>苍鹰队</co><br>added.", BririlinText.LT("<co=0070FF><0></co><br>被通过了。", "苍鹰队"));
			Assert.Equal("If you both continue playing, you'll earn more bonuses in the future!", BririlinText.LT("一起游戏，以后也会有奖励哦!"));
			Assert.Equal("没有的文字", BririlinText.LT("没有的文字"));
		}

		[Fact]
		public void LineBreaksMatchEitherWayAndComeBackAsBr() {
			// \n and <br> in the input find the same entry, and 请输入辅助专用\n咨询代码。 comes back with
			// <br> in place of \n.
			Assert.Equal("Heh heh. Which do you want?", BririlinText.LT("呵呵呵。\n买哪个呢？"));
			Assert.Equal("Heh heh. Which do you want?", BririlinText.LT("呵呵呵。<br>买哪个呢？"));
			Assert.Equal("请输入辅助专用<br>咨询代码。", BririlinText.LT("请输入辅助专用\n咨询代码。"));
			Assert.Equal("没有<br>的文字", BririlinText.LT("没有<br>的文字"));
		}

		[Fact]
		public void JapanesePlayersGetTheTextAsGiven() {
			CultureInfo culture = CultureInfo.CurrentUICulture;
			try {
				CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
				Assert.Equal("呵呵呵。\n买哪个呢？", BririlinText.LT("呵呵呵。\n买哪个呢？"));
			} finally {
				CultureInfo.CurrentUICulture = culture;
			}
		}
	}
}
