/*
 * Per-image values that TestDemo fills in and looks up by name.
 */
using UnityEngine;

/// <summary>
/// 图片数据
/// </summary>
public class ImageCellData : MonoBehaviour {

	public int id;

	public string name = string.Empty;

	public int totalview,likemarke,collectCount;
}
