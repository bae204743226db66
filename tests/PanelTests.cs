/*
 * Checks the panel that the plug-in adds to the studio menu. It starts hidden and has one labelled
 * toggle for each category plus a select-all button. It shows only while root 4 is picked. With
 * one box off, select-all checks every box, and pressed again it clears them all.
 */
using Studio;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace KK_ClothesLoadOption.Tests
{
	public class PanelTests
	{
		private static readonly Transform panel = CharaStudio.panel;

		[Fact]
		public void StartBuildsTheHiddenPanel()
		{
			Assert.False(panel.gameObject.activeSelf);
			string[] labels = { "服上下", "下着", "手袋", "パンスト", "靴下", "靴", "アクセサリ" };
			for (int i = 0; i < labels.Length; ++i)
			{
				Assert.NotNull(CharaStudio.Toggle(CharaStudio.names[i]));
				Assert.Equal(labels[i], panel.Find("TextMeshPro " + CharaStudio.names[i]).GetComponent<TextMeshProUGUI>().text);
			}
			Assert.Equal("全選択", panel.Find("Btn SelectAll/Text").GetComponent<TextMeshProUGUI>().text);
		}

		[Fact]
		public void CostumeTabAloneShowsThePanel()
		{
			MPCharCtrl charCtrl = CharaStudio.studio.transform.Find("Canvas Main Menu/02_Manipulate/00_Chara").GetComponent<MPCharCtrl>();
			charCtrl.OnClickRoot(4);
			Assert.True(panel.gameObject.activeSelf);
			// Ending on another tab hides the panel again, which the hidden-panel test needs,
			// since the tests run in any order and share this panel.
			charCtrl.OnClickRoot(1);
			Assert.False(panel.gameObject.activeSelf);
		}

		[Fact]
		public void SelectAllChecksAllThenUnchecksAll()
		{
			CharaStudio.Check("Socks");
			Button selectAll = panel.Find("Btn SelectAll").GetComponent<Button>();
			selectAll.onClick.Invoke();
			Assert.All(CharaStudio.names, name => Assert.True(CharaStudio.Toggle(name).isOn));
			selectAll.onClick.Invoke();
			Assert.All(CharaStudio.names, name => Assert.False(CharaStudio.Toggle(name).isOn));
		}
	}
}
