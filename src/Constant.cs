/*
 * Lists the brick types and the empty-slot marker inValid. In each Type name, Brick.ChangeBr reads
 * the third part as the sprite index and the fourth as the starting life. A life of 1000 lies
 * outside the 1 to 4 range that Brick.LossBr damages.
 */
using UnityEngine;

public class Constant  {
	public enum TYPE_OF_BRICK{
		//normar
		Type_0_0_1,
		Type_0_1_1000,
		Type_0_2_1,
		Type_0_3_1,
		Type_0_4_2,
		Type_0_5_2,
		Type_0_6_3,
		Type_0_7_3,
		Type_0_8_4,

		//flower
		Type_1_0_1,
		Type_1_1_1000,
		Type_1_2_1,
		Type_1_3_1,
		Type_1_4_2,
		Type_1_5_2,
		Type_1_6_3,
		Type_1_7_3,
		Type_1_8_4,

		//ice
		Type_2_0_1,
		Type_2_1_1000,
		Type_2_2_1,
		Type_2_3_1,
		Type_2_4_2,
		Type_2_5_2,
		Type_2_6_3,
		Type_2_7_3,
		Type_2_8_4,

		//chocolate
		Type_3_0_1,
		Type_3_1_1000,
		Type_3_2_1,
		Type_3_3_1,
		Type_3_4_2,
		Type_3_5_2,
		Type_3_6_3,
		Type_3_7_3,
		Type_3_8_4,

		//fan
		Type_4_0_1,
		Type_4_1_1000,
		Type_4_2_1,
		Type_4_3_1,
		Type_4_4_2,
		Type_4_5_2,
		Type_4_6_3,
		Type_4_7_3,
		Type_4_8_4,

		Type_5,
		Type_6,
		Type_7,
	}
	public static int inValid=999;				
}
