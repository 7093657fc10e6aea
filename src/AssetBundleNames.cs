/// <summary>
/// 资源包名 也是包文件的名字
/// </summary>
public enum AssetBundleNames
{
    prefabs,
    gamedatas,
    textures,
    sounds,
}
