/*
 * Builds the snake alone on a fresh engine and checks its particle count and its x position after
 * 10 frames. It then checks growth after Spawn and Space and its yaw after turns: one frame of
 * LeftArrow turns it 200/60 degrees.
 */
using UnityEngine;
using Xunit;

public class SnakeTests {
	[Fact]
	public void TheSnakeMovesTurnsAndGrowsByFiftyWhenFed () {
		Engine.Reset ();
		ParticleSystem snake = Builder.BuildSnake ().GetComponent<ParticleSystem> ();
		Play.Frames (10);
		Assert.Equal (10, snake.particleCount);
		Assert.Equal (6f, snake.transform.position.x, 3);
		Play.Run ("send snake Spawn");
		Play.Frames (60);
		Assert.Equal (60, snake.particleCount);
		Play.Run ("key LeftArrow");
		Play.Frames (1);
		Assert.Equal (360f - 200f / 60, snake.transform.eulerAngles.y, 2);
		Play.Run ("send snake TurnRightClicked");
		Play.Frames (60);
		Assert.Equal (200f - 200f / 60, snake.transform.eulerAngles.y, 2);
		Play.Run ("key Space");
		Play.Frames (50);
		Assert.Equal (110, snake.particleCount);
	}
}
