/// <summary>
/// 关卡玩法: the main mode of a level. UIGamePlay shows its tip from it: text key 3000 + value and
/// sprite "tips_icon_" + value, so the values must stay as they are.
/// </summary>
public enum ELevelMode
{
    EraseDrag = 0,          // GModeEraseDrag, 擦除
    EraseRoll = 1,          // GModeEraseRoll, 滚动擦除
    LinkLine = 2,           // GModeLinkLineController, 连线
    LinkPoint = 3,          // GModeLinkPointController, 一笔画路线
    MultiTouch = 4,         // GModeMultiTouchController, 同时按住
    Collision = 5,          // GModeCollision, 碰撞
    ColliderOverlap = 6,    // GModeColliderOverlap, 放进框里
    DrawRecognizer = 7,     // GModeDrawRecognizer, 画图形
    MaskShow = 8,           // GModeMaskShow, 拖动查看
    PhysicsLine = 9,        // GModePhysicsLine, 画线
    SlingShot = 10,         // GModeSlingShot, 弹弓
}
