/*
 * Defines the resource keys that pair a numeric code with a folder path under which assets are
 * loaded. For example, Comet loads its sprites through COMET_SPRITE plus an asset name, and its
 * prefab through COMET_PREFAB. Codes are 10000 plus a group offset in steps of ten.
 */
using Framework.Core;

// GameResKey. GameResKey. Game Resources Key.

// Design.              아키텍쳐 설계.
// GameResKey          'Resource Key'에 대한 정의. 관리함.
//   WinKey            게임 'Resource Key' 리소스 식별자.

public class GameResKey
{
    // UI Window, Component 리소스 
    public static ResKey UI_WINDOW = new(code: 10000 + 0, "Game/Prefab/UI/UIWindow/");
    public static ResKey UI_COMPONENT = new(code: 10000 + 1, "Game/Prefab/UI/UIComponent/");
    /// <summary>
    /// The UI group uses three consecutive codes (window, component, sprite), while every other
    /// group uses +0 for prefabs and +1 for sprites.
    /// </summary>
    public static ResKey UI_SPRITE = new(code: 10000 + 2, "Game/Sprite/UI/");

    // SpaceMap
    public static ResKey SPACEMAP_PREFAB = new(code: 10000 + 10, "Game/Prefab/SpaceMap/");
    public static ResKey SPACEMAP_SPRITE = new(code: 10000 + 11, "Game/Sprite/SpaceMap/");

    // SpaceShip
    public static ResKey SPACESHIP_PREFAB = new(code: 10000 + 20, "Game/Prefab/SpaceShip/");
    public static ResKey SPACESHIP_SPRITE = new(code: 10000 + 21, "Game/Sprite/SpaceShip/");

    // LaserBeam
    public static ResKey LASERBEAM_PREFAB = new(code: 10000 + 30, "Game/Prefab/LaserBeam/");
    public static ResKey LASERBEAM_SPRITE = new(code: 10000 + 31, "Game/Sprite/LaserBeam/");

    // Interceptor
    public static ResKey INTERCEPTOR_PREFAB = new(code: 10000 + 40, "Game/Prefab/Interceptor/");
    public static ResKey INTERCEPTOR_SPRITE = new(code: 10000 + 41, "Game/Sprite/Interceptor/");

    // Comet
    public static ResKey COMET_PREFAB = new(code: 10000 + 50, "Game/Prefab/Comet/");
    public static ResKey COMET_SPRITE = new(code: 10000 + 51, "Game/Sprite/Comet/");

    // Effect
    public static ResKey EFFECT_PREFAB = new(code: 10000 + 60, "Game/Prefab/Effect/");
    /// <summary>
    /// A new group would take the next free offset of ten (70) so its codes stay unique.
    /// </summary>
    public static ResKey EFFECT_SPRITE = new(code: 10000 + 61, "Game/Sprite/Effect/");
}
