// Message namespaces imported by the game (bulletObject.cs) that hold no class the code uses.
namespace protos.GPBMsgDefine { }
namespace protos.PBMsgDefine { }
