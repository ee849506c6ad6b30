using UnityEngine;
using bem.proto;

/// <summary>
/// The table list (its scene is not in this part of the game).
/// </summary>
public class TablesScene : BaseScene
{
	public static JoinTableResponse mJoinTableResponse;

	/// <summary>
	/// Keeps the joined table for the board and opens it.
	/// </summary>
	public static void DoJoinTable(JoinTableResponse joinTableResponse, bool isRejoin)
	{
		mJoinTableResponse = joinTableResponse;
		Application.LoadLevel("SceneBoard");
	}
}
