using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests {
	[Fact]
	public void LevelMapIsReadWithTypesAndPositions() {
		var bricks = Function.GetListEnemyFromMap ("1");
		Assert.Equal (8, bricks.Count);
		Assert.Equal (Constant.TYPE_OF_BRICK.Type_0_2_1, bricks [0].type);
		Assert.Equal (-1.4f, bricks [0].position.x);
		Assert.Equal (3f, bricks [0].position.y);
		Assert.Equal (Constant.TYPE_OF_BRICK.Type_7, bricks [7].type);
	}
}
