using System;
using UnityEngine;
using Xunit;

public class EngineMathTests
{
	// the angle of a direction, 0 pointing down, measured towards +x
	[Theory]
	[InlineData(0f, -1f, 0.0)]
	[InlineData(0f, 1f, -Math.PI)]
	[InlineData(-1f, 0f, -Math.PI / 2)]
	[InlineData(1f, 1f, 3 * Math.PI / 4)]
	public void GetAngleCoversEachBranch(float x, float y, double expected)
	{
		Assert.Equal(expected, EngineMath.GetAngle(x, y), 4);
		Assert.Equal(expected, EngineMath.GetAngle(new Vector2(x, y)), 4);
	}

	[Theory]
	[InlineData(EngineDefine.WEAPON_TYPE.MISSLE, 2f)]
	[InlineData(EngineDefine.WEAPON_TYPE.NUCLEAR, 6f)]
	[InlineData(EngineDefine.WEAPON_TYPE.BULLET, 3f)]
	public void MaxTimeExplosionDependsOnWeapon(EngineDefine.WEAPON_TYPE type, float seconds)
	{
		Assert.Equal(seconds, EngineDefine.GetMaxTimeExplosion(type));
	}
}
