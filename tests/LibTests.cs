/*
 * Unit tests for the non-UI helpers: the rounded-rectangle path, the recent-item list and its INI
 * round trip, and the priority rules of the signal sound player. They also cover the flat file
 * list walkers with directory and extension filters, wildcard matching, and joining strings.
 * File-based tests build their inputs in the per-test temporary folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Syvanex.Configuration;
using Syvanex.Lib;
using SYVANEX.Drawing;
using SYVANEX.Lib;
using Xunit;

namespace Syvanex.Tests
{
	public class LibTests : TestFolder
	{
		[Fact]
		public void RoundRectPathCutsCorners()
		{
			// The bounds are the full rectangle. Points one pixel in from the top-left and
			// bottom-right corners fall outside the 10-radius arcs, and the centre is inside.
			using (var path = PathUtils.CreateRoundRectPath(10, 20, 100, 50, 10, 10))
			{
				Assert.Equal(new RectangleF(10, 20, 100, 50), path.GetBounds());
				Assert.False(path.IsVisible(11, 21));
				Assert.False(path.IsVisible(109, 69));
				Assert.True(path.IsVisible(60, 45));
			}
		}

		[Fact]
		public void MRUListPushesToFrontAndRoundTrips()
		{
			var mru = new MRUList { Capacity = 3 };
			foreach (var item in new[] { "a", "b", "c", "a", "d" })
				mru.Push(item);
			// The same sequence as the combo test: b drops off and the repeated a moves to the
			// front.
			Assert.Equal(new object[] { "d", "a", "c" }, mru.List.Cast<object>());

			using (var ini = new IniFile())
			{
				ini.FileName = Path.Combine(folder, "mru.ini");
				mru.Write(ini, "main");
				var read = new MRUList();
				read.Read(ini, "main");
				Assert.Equal(new object[] { "d", "a", "c" }, read.List.Cast<object>());
			}

			// Assigning List sets Capacity to its length, 2.
			var fixedSize = new MRUList { List = new object[] { "x", "y" } };
			Assert.Equal(2, fixedSize.Capacity);
			fixedSize.Push("y");
			Assert.Equal(new object[] { "y", "x" }, fixedSize.List.Cast<object>());
			// Pushing z drops x; after that, changing Capacity throws.
			fixedSize.Push("z");
			Assert.Equal(new object[] { "z", "y" }, fixedSize.List.Cast<object>());
			Assert.Throws<InvalidOperationException>(() => fixedSize.Capacity = 3);
		}

		/// <summary>
		/// Writes a mono 8 kHz, 8-bit PCM WAV of 800 samples, which is 0.1 s. A byte value of 128
		/// is the silent midpoint in unsigned 8-bit audio, and the RIFF size is 36 header bytes
		/// plus the data.
		/// </summary>
		string WriteSilentWave()
		{
			var path = Path.Combine(folder, "signal.wav");
			using (var w = new BinaryWriter(File.Create(path)))
			{
				const int samples = 800;
				w.Write(Encoding.ASCII.GetBytes("RIFF"));
				w.Write(36 + samples);
				w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
				w.Write(16);
				w.Write((short)1);
				w.Write((short)1);
				w.Write(8000);
				w.Write(8000);
				w.Write((short)1);
				w.Write((short)8);
				w.Write(Encoding.ASCII.GetBytes("data"));
				w.Write(samples);
				w.Write(Enumerable.Repeat((byte)128, samples).ToArray());
			}
			return path;
		}

		[Fact]
		public void SignalSoundPlayerKeepsPriorities()
		{
			var wave = WriteSilentWave();
			var player = new SignalSoundPlayer();
			player.AddSignal(new SignalSoundPlayer.SignalInfo { id = 1, filename = wave, duration = 60, priorioty = 2 });
			player.AddSignal(new SignalSoundPlayer.SignalInfo { id = 2, filename = wave, duration = 60, priorioty = 1 });
			player.AddSignal(new SignalSoundPlayer.SignalInfo { id = 3, filename = wave, duration = 60, priorioty = 2 });
			// An id of 0 is refused with ArgumentException.
			Assert.Throws<ArgumentException>(() => player.AddSignal(new SignalSoundPlayer.SignalInfo { id = 0 }));

			// Signal 1 (priority 2) plays, and signal 2 (priority 1) is refused while it plays.
			// Signal 3, with the same priority 2, is accepted, and stopping 1 leaves 3 playing.
			Assert.True(player.Play(1, false));
			Assert.False(player.Play(2, false));
			Assert.True(player.Play(3, false));
			player.Stop(1);
			Assert.True(player.IsPlaying());
			player.Stop(3);
			Assert.False(player.IsPlaying());
			Assert.True(player.Play(2, true));
			player.Stop();

			// An unknown id returns false, and throws KeyNotFoundException only once ThrowOnErrors
			// is set.
			Assert.False(player.Play(9, false));
			player.ThrowOnErrors = true;
			Assert.Throws<KeyNotFoundException>(() => player.Play(9, false));
		}

		string CreateTree()
		{
			var root = Path.Combine(folder, "tree");
			// c.CS has an uppercase extension for the case-sensitivity test, and skip/ holds a
			// file that should be excluded.
			foreach (var file in new[] { "a.txt", "b.cs", "sub/c.CS", "skip/d.cs" })
			{
				Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(root, file)));
				File.WriteAllText(Path.Combine(root, file), file);
			}
			return root;
		}

		static string[] Names(IEnumerable<FlatFile> list)
		{
			return list.Select(f => f.FileInfo.Name).OrderBy(n => n).ToArray();
		}

		[Fact]
		public void FlatFileListWalksAcceptedFolders()
		{
			var root = CreateTree();
			var list = new List<FlatFile>();
			var creator = new FlatFileListCreator();
			// Rejects only the directory named skip, so d.cs is never listed.
			creator.AcceptDir += (s, e) => e.Accept = e.Name != "skip";
			creator.CreateList(root, true, list);
			Assert.Equal(new[] { "a.txt", "b.cs", "c.CS" }, Names(list));
			var c = list.Single(f => f.FileInfo.Name == "c.CS");
			Assert.Equal("sub", c.Dir.Name);
			Assert.Equal(root, c.Dir.Parent.Name);

			// The non-recursive run yields only the two top-level files, so the list is replaced
			// rather than appended to.
			creator.CreateList(root, false, list);
			Assert.Equal(new[] { "a.txt", "b.cs" }, Names(list));
		}

		[Fact]
		public void FlatFileListFiltersByExtension()
		{
			var root = CreateTree();
			var list = new List<FlatFile>();
			var creator = new FlatFileListByExtensionsCreator { Extensions = new[] { "cs" } };
			// The &= keeps the extension check's verdict and also drops d.cs.
			creator.AcceptFile += (s, e) => e.Accept &= e.fileInfo.Name != "d.cs";
			creator.CreateList(root, true, list);
			Assert.Equal(new[] { "b.cs", "c.CS" }, Names(list));

			// Case-sensitive matching drops c.CS.
			creator.CaseSensitive = true;
			creator.CreateList(root, true, list);
			Assert.Equal(new[] { "b.cs" }, Names(list));
		}

		[Fact]
		public void WildCardsMatchWholeNamesIgnoringCase()
		{
			// The match covers the whole name and ignores case, so a trailing .bak fails.
			var star = new WildCardMatcher("*.TXT");
			Assert.True(star.Matches("notes.txt"));
			Assert.False(star.Matches("notes.txt.bak"));
			var one = new WildCardMatcher("a?c");
			Assert.True(one.Matches("abc"));
			Assert.False(one.Matches("abbc"));
			// A matcher built with no pattern throws when used.
			Assert.Throws<InvalidOperationException>(() => new WildCardMatcher().Matches("a"));

			// The empty item between the two separators is ignored; a pattern list that is all
			// empty throws.
			var several = new MultipleWildCardMatcher("*.cs;;*.txt", ";");
			Assert.True(several.Matches("a.cs"));
			Assert.True(several.Matches("b.txt"));
			Assert.False(several.Matches("c.md"));
			Assert.Throws<InvalidOperationException>(() => new MultipleWildCardMatcher(";;", ";"));
		}

		[Fact]
		public void StringJoinerSkipsEmptyItemsUnlessAsked()
		{
			// The default separator is ", ", and empty items are dropped unless AddEmpty is set,
			// which keeps even a leading empty item.
			Assert.Equal("a, b", new StringJoiner().Append(new[] { "a", "", "b" }).ToString());
			Assert.Equal("a", new StringJoiner().Append(new[] { "", "a" }).ToString());
			Assert.Equal("a; ; b", new StringJoiner("; ") { AddEmpty = true }.Append(new[] { "a", "", "b" }).ToString());
			Assert.Equal(", a", new StringJoiner { AddEmpty = true }.Append(new[] { "", "a" }).ToString());
		}
	}
}
