// Namespaces that scripts name in `using` but that hold none of the game's current types: the
// types they were meant for (the lobby and in-game windows, the settings assets) are used without
// them, so they are declared empty and the usings stay harmless.

// 大厅界面 (UIManager)
namespace UI.Lobby { }

// 游戏中界面 (UIManager)
namespace UI.GameCenter { }

// 配置数据 (GameManager)
namespace ScriptableDataSetting { }
