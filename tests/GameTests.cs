/*
 * Checks two game scripts: that NetworkManager.send hands exactly the bytes written into a
 * BasePackage to the Game Center match in RELIABLE mode, and that RankTextManager puts each value
 * into its own Text.
 */
using System;
using System.IO;
using UnityEngine.UI;
using Xunit;

public class GameTests {

	[Fact]
	public void NetworkManager_SendsPackageBytesReliably() {
		var sent = ISN_Singleton<GameCenter_RTM>.instance.sent;
		// The singleton's list outlives each test, so it is cleared first; otherwise Assert.Single
		// could see other sends.
		sent.Clear();
		BasePackage pack = new BasePackage();
		pack.writer.Write("Ann");
		pack.writer.Write(900);
		NetworkManager.send(pack);

		// A fresh writer repeats the same writes, so equality means no bytes are added or dropped.
		MemoryStream expected = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(expected);
		writer.Write("Ann");
		writer.Write(900);
		Assert.Single(sent);
		Assert.Equal(expected.ToArray(), sent[0].data);
		Assert.Equal(GK_MatchSendDataMode.RELIABLE, sent[0].mode);
	}

	[Fact]
	public void RankTextManager_FillsEachTextAndNeedsThemAssigned() {
		RankTextManager row = new RankTextManager { txStt = new Text(), txName = new Text(), txScore = new Text() };
		row.setStt("1");
		row.setName("Ann");
		row.setScore("900");
		Assert.Equal(new[] { "1", "Ann", "900" }, new[] { row.txStt.text, row.txName.text, row.txScore.text });
		Assert.Throws<NullReferenceException>(() => new RankTextManager().setName("Ann"));
	}

}
