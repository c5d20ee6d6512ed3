/*
 * Checks engine parts that need no game loop: placement on the screen, collections that take in
 * changes made while they are walked, tweening by duration, by speed and by frame time, typed-out
 * text, and gesture conversion. Each check builds its own objects and feeds time in by hand.
 */
using System;
using System.Collections.Generic;
using Metis.Graphics;
using Metis.Input;
using Metis.Services;
using Metis.System.Framework;
using Metis.Tween;
using Metis.Utilities.Collections;
using MetisXna.Services;
using Microsoft.Xna.Framework.Input.Touch;
using Xunit;
using XnaGameTime = Microsoft.Xna.Framework.GameTime;
using XnaVector2 = Microsoft.Xna.Framework.Vector2;

namespace Metis.Tests
{
    /// <summary>The engine's parts that need no game window.</summary>
    public class CoreTests
    {
        [Fact]
        public void ScreenPositionsPutTheImageOnTheCanvasFloorAtAQuarterTheMiddleOrThreeQuarters()
        {
            // With an 800 by 600 canvas and a 200 by 300 image, the image's middle falls at 200,
            // 400 or 600, so its left edge is 100 less. A top of 300 puts its bottom on the floor
            // at 600.
            var canvas = new Rectangle(0, 0, 800, 600);
            var image = new Rectangle(0, 0, 200, 300);

            var left = ScreenPosition.l.Position(Vector2.Zero, canvas, image);
            var centre = ScreenPosition.c.Position(Vector2.Zero, canvas, image);
            var right = ScreenPosition.r.Position(Vector2.Zero, canvas, image);

            Assert.Equal(new Vector2(100, 300), left);
            Assert.Equal(new Vector2(300, 300), centre);
            Assert.Equal(new Vector2(500, 300), right);
        }

        [Fact]
        public void DynamicCollectionsTakeAddsAndRemovesMadeDuringForEachAfterIt()
        {
            // Each callback adds ten times its item and removes 1, yet the walk visits only 1 and
            // 2. Afterwards the removal and the adds of 10 and 20 have taken effect, leaving three
            // items.
            var list = new DynamicList<int> { 1, 2 };
            var visited = new List<int>();
            list.ForEach(item => {
                visited.Add(item);
                list.Add(item * 10);
                list.Remove(1);
            });
            Assert.Equal(new[] { 1, 2 }, visited);
            Assert.Equal(new[] { 2, 10, 20 }, list);
            Assert.Equal(3, list.Count);

            // Keys behave the same way: "b", added during the walk, is not visited, and "a" is
            // gone only once the walk ends.
            var dictionary = new DynamicDictionary<string, int>();
            dictionary.Add("a", 1);
            var keys = new List<string>();
            dictionary.ForEachKey(key => {
                keys.Add(key);
                dictionary.Add("b", 2);
                dictionary.Remove("a");
            });
            Assert.Equal(new[] { "a" }, keys);
            Assert.False(dictionary.ContainsKey("a"));
            Assert.Equal(2, dictionary["b"]);
            Assert.Equal(1, dictionary.Count);
        }

        [Fact]
        public void Vector2TweenerMovesOverItsDurationOrAtItsSpeedAndEndsAtItsEnd()
        {
            // Linear from (0,0) to (100,50) over 2 seconds: after 1 second it is halfway, at
            // (50,25). A further 1.5 seconds brings the total to 2.5, and it lands exactly on the
            // end.
            var overTime = new Vector2Tweener(new Vector2(0, 0), new Vector2(100, 50), 2, Linear.EaseInOut);
            overTime.Update(1);
            Assert.Equal(new Vector2(50, 25), overTime.Position);
            Assert.False(overTime.Finished);
            overTime.Update(1.5f);
            Assert.Equal(new Vector2(100, 50), overTime.Position);
            Assert.True(overTime.Finished);

            // The last argument is a speed here: (30,40) is 50 long, so at 10 per second the run
            // takes 5 seconds, and 2.5 seconds puts it at (15,20).
            var atSpeed = new Vector2Tweener(new Vector2(0, 0), new Vector2(30, 40), Linear.EaseInOut, 10);
            atSpeed.Update(2.5f);
            Assert.Equal(new Vector2(15, 20), atSpeed.Position);
            atSpeed.Update(2.5f);
            Assert.True(atSpeed.Finished);
        }

        [Fact]
        public void TweenManagerAdvancesATweenerByTheFrameTimeToItsEndValueThenDropsIt()
        {
            var time = new XnaTimeManager();
            var tweens = new TweenManager(time);
            // A one-second tween from 1 to 0, run over three 0.4-second frames, gives 1 - 0.4 =
            // 0.6, then 0.2. At 1.2 seconds it passes the end and gives 0, each value arriving
            // through PositionChanged.
            var tween = new Tweener(1, 0, 1, Linear.EaseInOut);
            var values = new List<float>();
            tween.PositionChanged += values.Add;
            tweens.Add(tween);

            var total = TimeSpan.Zero;
            for (int frame = 0; frame < 3; frame++) {
                total += TimeSpan.FromSeconds(0.4);
                time.Update(new XnaGameTime(total, TimeSpan.FromSeconds(0.4)));
                tweens.Update();
            }

            Assert.Equal(3, values.Count);
            Assert.Equal(0.6f, values[0], 4);
            Assert.Equal(0, values[2]);
            Assert.True(tween.Finished);

            // A fourth frame adds no value once the tween has finished.
            time.Update(new XnaGameTime(total, TimeSpan.FromSeconds(0.4)));
            tweens.Update();
            Assert.Equal(3, values.Count);
        }

        [Fact]
        public void TextDrawableTypesAtItsSpeedShowsAllAndCallsBackOnceWhenFullyVisible()
        {
            // At speed 2, two updates show four characters. After ShowAllText the next update
            // makes the text whole, but the callback comes only on a later update, and only once.
            var text = new TextDrawable();
            text.Initialize(null, "Gale: ...?", Vector2.Zero);
            text.TextSpeed = 2;
            var calls = 0;
            text.SetCallback(() => calls++);

            text.Update();
            text.Update();
            Assert.Equal(4, text.VisibleChars);
            Assert.False(text.FullyVisible);

            text.ShowAllText();
            text.Update();
            Assert.True(text.FullyVisible);
            Assert.Equal(0, calls);
            text.Update();
            text.Update();
            Assert.Equal(1, calls);
        }

        [Fact]
        public void GestureArgsCarriesTheGesturesPositionsAndDeltasInTheEnginesVectors()
        {
            var sample = new GestureSample(GestureType.Pinch, TimeSpan.FromSeconds(2),
                new XnaVector2(1, 2), new XnaVector2(3, 4), new XnaVector2(5, 6), new XnaVector2(7, 8));

            var args = new GestureArgs(sample);

            Assert.Equal(new Vector2(1, 2), args.Position);
            Assert.Equal(new Vector2(3, 4), args.Position2);
            Assert.Equal(new Vector2(5, 6), args.Delta);
            Assert.Equal(new Vector2(7, 8), args.Delta2);
            Assert.Equal(TimeSpan.FromSeconds(2), args.Timestamp);
        }
    }
}
