using System.Collections.Generic;
using UnityEngine;

public class MapInfo
{
	public Vector4 skyColor;
	public string roadTexture;
	public string finalTexture;
	public List<MapGrid> roadGrids;

	public MapInfo(int sceneColorId, string finalTexture, List<MapGrid> roadGrids)
	{
		SceneColorDesc colorDesc = Game.TableMgr.GetInstance().GetSceneColorDesc(sceneColorId);
		// Table channels run 0–255 and are scaled to 0–1, with w left at 0. For example, (255,
		// 128, 0) becomes (1, 0.502, 0, 0).
		skyColor = new Vector4(colorDesc.R / 255f, colorDesc.G / 255f, colorDesc.B / 255f);
		roadTexture = colorDesc.texture;
		this.finalTexture = finalTexture;
		this.roadGrids = roadGrids;
	}
}
