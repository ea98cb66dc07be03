// Namespaces that scripts name in `using` but that hold none of the game's types.

// 大厅界面 (UIManager)
namespace UI.Lobby { }

// 游戏中界面 (UIManager)
namespace UI.GameCenter { }

// 配置数据 (GameManager)
namespace ScriptableDataSetting { }
