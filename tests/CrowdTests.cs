/*
 * Tests of the crowd system, each starting the whole game with a short command script so that a
 * Game object and its content exist. Most tests then build their own Crowd on that game, call
 * Initialize, add sections made by the Section helper, and check what GenerateCrowd, GetStorage,
 * CrowdStorage.Load and the cheer, boo, update and sprite-sheet calls produce. One test instead
 * reads, through reflection, the stadium's private crowd that the game loaded itself.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using CrowdSystem;
using CrowdSystem.Storage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Xunit;

namespace HomeRunDerby.Tests
{
    public class CrowdTests
    {
        /// <summary>
        /// A crowd member that keeps what the crowd asked of it.
        /// </summary>
        private class RecordingMember : ICrowdMember
        {
            /// <summary>
            /// Each call appends one entry, so the assertions check both which calls came and their
            /// order.
            /// </summary>
            public List<string> Calls = new List<string>();

            public void Draw(Matrix view, Matrix projection, Vector3 position)
            {
                // Only the X of the position is kept, which is how the last test reads where each
                // member was placed.
                Calls.Add("draw " + position.X);
            }

            public void Update(GameTime gameTime)
            {
                Calls.Add("update");
            }

            public void Cheer(float cheerTime)
            {
                // The concatenation formats the float with the current culture, so the expected
                // texts assume a period as decimal separator.
                Calls.Add("cheer " + cheerTime);
            }

            public void Boo(float booTime)
            {
                Calls.Add("boo " + booTime);
            }
        }

        /// <summary>
        /// Builds a section with one row holding the nodes in the given order. Callers add any
        /// further rows themselves. Node order matters because a row's length is measured along its
        /// nodes in sequence.
        /// </summary>
        private static CrowdSection Section(float spacing, params Vector3[] nodes)
        {
            CrowdRow row = new CrowdRow();
            row.Spacing = spacing;
            foreach (Vector3 node in nodes)
                row.AddNode(node);
            CrowdSection section = new CrowdSection();
            section.AddCrowdRow(row);
            return section;
        }

        [Fact]
        public void StadiumTurnsTheRowsOfCrowdsystemXmlIntoSprites()
        {
            GameRun run = GameRun.Start("wait 10");

            // GetField returns null for an unknown name, so renaming the Stadium field makes this
            // line throw instead of failing an assertion.
            Crowd crowd = (Crowd)typeof(Stadium).GetField("crowd", BindingFlags.NonPublic | BindingFlags.Instance)
                .GetValue(DerbyGame.Stadium);
            Assert.Equal(2, crowd.Sections.Count);
            Assert.Equal(2, crowd.Sections[0].Rows.Count);
            Assert.True(crowd.Sections[0].CrowdCount > 40);
            // The crowd's total is the sum of its sections' counts.
            Assert.Equal(crowd.Sections[0].CrowdCount + crowd.Sections[1].CrowdCount, crowd.CrowdCount);
        }

        [Fact]
        public void RowsBecomeSpritesAndHiddenSectionsAreSkipped()
        {
            GameRun run = GameRun.Start("wait 10");
            // The game has already quit here, so the crowd is driven by hand, with Initialize
            // called before anything is added.
            Crowd crowd = new Crowd(run.Game);
            crowd.Initialize();

            // 10 units at spacing 2.5: four sprites; a row of one node has no length and none.
            CrowdSection front = Section(2.5f, new Vector3(0, 0, 0), new Vector3(10, 0, 0));
            // The second row is added empty and gets its single node afterwards through Rows[1].
            front.AddCrowdRow(new CrowdRow());
            front.Rows[1].AddNode(new Vector3(0, 5, 0));
            // A bent row counts its length over both legs: 6 + 4 at spacing 2 is five sprites.
            CrowdSection behind = Section(2.0f, new Vector3(0, 0, 200), new Vector3(6, 0, 200),
                new Vector3(6, 0, 204));
            crowd.AddCrowdSection(front);
            crowd.AddCrowdSection(behind);
            // Counts are filled in by GenerateCrowd, so it runs after every section is added.
            crowd.GenerateCrowd();

            Assert.Equal(4, front.CrowdCount);
            Assert.Equal(5, behind.CrowdCount);
            // Worked: 4 from the front's long row, plus 0 from its one-node row, plus 5 behind,
            // gives 9.
            Assert.Equal(9, crowd.CrowdCount);

            // The camera at z 50 looks down -Z: the section at z 200 is behind it.
            Matrix view = Matrix.CreateLookAt(new Vector3(0, 0, 50), Vector3.Zero, Vector3.Up);
            // Near plane 1 and far plane 1000: the front section at z 0 lies 50 units ahead of the
            // camera, inside that range.
            Matrix projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, 4f / 3f, 1, 1000);
            // View times projection, since transforms here apply left to right to row vectors.
            BoundingFrustum frustum = new BoundingFrustum(view * projection);
            Assert.True(front.IsVisible(frustum));
            Assert.False(behind.IsVisible(frustum));
        }

        [Fact]
        public void LayoutIsKeptThroughStorage()
        {
            GameRun run = GameRun.Start("wait 10");
            Crowd crowd = new Crowd(run.Game);
            crowd.Initialize();
            crowd.AddCrowdSection(Section(3.0f, new Vector3(1, 2, 3), new Vector3(4, 5, 6)));
            // An empty section, with no rows at all.
            crowd.AddCrowdSection(new CrowdSection());
            CrowdSection withEmptyRow = Section(2.5f, new Vector3(-1, 0, -1), new Vector3(-9, 0, -9));
            withEmptyRow.AddCrowdRow(new CrowdRow());
            crowd.AddCrowdSection(withEmptyRow);

            // An empty section and an empty row are left out.
            CrowdStorage storage = crowd.GetStorage();
            Assert.Equal(2, storage.Sections.Count);
            // Sections[1] is the third section added, since the empty one takes no index. Of its
            // two rows, only the one with nodes is stored.
            Assert.Single(storage.Sections[1].Rows);

            // Begin and End are called back to back, with no callback or state, to get a storage
            // device at once.
            StorageDevice device = Guide.EndShowStorageDeviceSelector(
                Guide.BeginShowStorageDeviceSelector(PlayerIndex.One, null, null));
            StorageContainer container = device.OpenContainer("CrowdSystem");
            storage.Save(container);

            // Load with the device finds the file saved into the CrowdSystem container above.
            CrowdStorage loaded = CrowdStorage.Load(device);
            Assert.Equal(2, loaded.Sections.Count);
            CrowdRowStorage row = loaded.Sections[0].Rows[0];
            Assert.Equal(3.0f, row.Spacing);
            // Nodes come back in saved order with exact values. The coordinates are whole numbers,
            // so exact float equality holds.
            Assert.Equal(new[] { new Vector3(1, 2, 3), new Vector3(4, 5, 6) }, row.Nodes);
            Assert.Equal(new Vector3(-9, 0, -9), loaded.Sections[1].Rows[0].Nodes[1]);

            // No file gives an empty layout, a broken one none.
            string path = Path.Combine(container.Path, "crowdsystem.xml");
            Assert.Empty(CrowdStorage.Load(path + ".missing").Sections);
            // This overwrites the file just saved with cut-off XML, so it must run after the
            // successful loads, and it assumes Save wrote this file name.
            File.WriteAllText(path, "<CrowdStorage><CS>");
            Assert.Null(CrowdStorage.Load(device));
        }

        [Fact]
        public void CheerAndBooReachEveryMember()
        {
            GameRun run = GameRun.Start("wait 10");
            Crowd crowd = new Crowd(run.Game);
            crowd.Initialize();
            RecordingMember[] members = { new RecordingMember(), new RecordingMember(), new RecordingMember() };
            foreach (RecordingMember member in members)
                crowd.AddCrowdMember(member);

            // Cheer and Boo pass their times on to every member, Update forwards the GameTime, and
            // UpdateSpriteSheet is what draws each member.
            crowd.Cheer(2.5f);
            crowd.Boo(1.5f);
            crowd.Update(new GameTime());
            crowd.UpdateSpriteSheet();

            // The members are drawn at X of -128, -64 and 0 in the order added, 64 apart, with the
            // last at 0.
            Assert.Equal(new[] { "cheer 2.5", "boo 1.5", "update", "draw -128" }, members[0].Calls);
            Assert.Equal(new[] { "cheer 2.5", "boo 1.5", "update", "draw -64" }, members[1].Calls);
            Assert.Equal(new[] { "cheer 2.5", "boo 1.5", "update", "draw 0" }, members[2].Calls);
        }
    }
}
