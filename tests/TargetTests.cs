using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Xunit;

namespace HomeRunDerby.Tests
{
    public class TargetTests
    {
        [Fact]
        public void OnlyAnActiveBoardInThePathIsHit()
        {
            GameRun run = GameRun.Start("wait 10");
            TargetManager manager = new TargetManager(run.Game);
            List<Target> targets = (List<Target>)typeof(TargetManager)
                .GetField("targets", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager);
            Target red = targets[0], green = targets[1], blue = targets[2];
            foreach (Target target in targets)
            {
                target.Normal = new Vector3(0, 0, 1);
                target.Scale = 1.0f;
            }
            red.Position = new Vector3(0, 40, -100);
            red.TargetMode = TargetMode.Active;
            green.Position = new Vector3(30, 40, -100);
            green.TargetMode = TargetMode.Off;
            blue.Position = new Vector3(-30, 40, -100);
            blue.TargetMode = TargetMode.Active;

            float distance;
            Vector3 point, normal;
            TargetType type;

            // Beside the red board (radius 7, plus the ball's 0.25) and through the green one,
            // which is down: no hit.
            Assert.False(manager.CollidesWithTarget(new Vector3(7.5f, 40, -95), new Vector3(7.5f, 40, -105),
                out distance, out point, out normal, out type));
            Assert.False(manager.CollidesWithTarget(new Vector3(30, 40, -95), new Vector3(30, 40, -105),
                out distance, out point, out normal, out type));
            // Short of the blue board: no hit.
            Assert.False(manager.CollidesWithTarget(new Vector3(-30, 40, -90), new Vector3(-30, 40, -99),
                out distance, out point, out normal, out type));

            // Through the red board's rim from the home-plate side.
            Assert.True(manager.CollidesWithTarget(new Vector3(7.1f, 40, -96), new Vector3(7.1f, 40, -104),
                out distance, out point, out normal, out type));
            Assert.Equal(TargetType.Red, type);
            Assert.Equal(4.0f, distance, 3);
            Assert.Equal(new Vector3(7.1f, 40, -100), point);
            Assert.Equal(new Vector3(0, 0, 1), normal);
            Assert.Equal(TargetMode.DeActivate, red.TargetMode);

            // The hit board goes down, so the same path misses now; the blue one hit from behind
            // gives the normal on that side.
            Assert.False(manager.CollidesWithTarget(new Vector3(0, 40, -96), new Vector3(0, 40, -104),
                out distance, out point, out normal, out type));
            Assert.True(manager.CollidesWithTarget(new Vector3(-30, 41, -102), new Vector3(-30, 41, -98),
                out distance, out point, out normal, out type));
            Assert.Equal(TargetType.Blue, type);
            Assert.Equal(-new Vector3(0, 0, 1), normal);
        }
    }
}
