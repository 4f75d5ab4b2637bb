// Namespaces that first-commit `using` lines name but whose types were not kept. Each is declared
// empty so those using lines compile; the types the files use are global.

// NewMapRoad, RoadItem, RoadFinish: `using Data;`
namespace Data { }

// LoadingMgr, MergeCarMgr: `using GamePlayer;`
namespace GamePlayer { }

// TaskMgr: `using cfg.assets;`
namespace cfg.assets { }

// UIFreeBonus: `using TableTool;`
namespace TableTool { }

// NewMapRoad: `using ProtoTable;`
namespace ProtoTable { }

// UIGameMain: `using Framework;`
namespace Framework { }

// UILevelUp: `using Game.Config;`
namespace Game.Config { }

// NewMapRoad: `using Cars;`
namespace Cars { }

// UIGameMain: `using Beetle_Framework;`
namespace Beetle_Framework { }

// RoadFinish: `using Plugin.ARPG;`
namespace Plugin.ARPG { }
