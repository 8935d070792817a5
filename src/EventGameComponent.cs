/*
 * Listener components that subscribe objects to component events. Each holds a list of listener
 * interfaces, and the matching event system copies that list and calls every entry when its
 * watched component is added. Self-targeted systems such as CutInfoEventSystem read the list from
 * the entity whose component changed. ItemShieldEventSystem instead reads it from every entity
 * carrying ItemShieldListener.
 */
using Entitas.CodeGeneration.Attributes;
using System.Collections.Generic;

/// <summary>
/// The list must be non-null while the component is present, because the event systems pass it
/// straight to List.AddRange, which throws on null.
/// </summary>
[DontGenerate(false)]public sealed class CutInfoListenerComponent : Entitas.IComponent { public List<ICutInfoListener> value;    }
[DontGenerate(false)]public sealed class DartColorListenerComponent : Entitas.IComponent { public List<IDartColorListener> value;    }
[DontGenerate(false)]public sealed class DartEffectListenerComponent : Entitas.IComponent { public List<IDartEffectListener> value;    }
/// <summary>
/// Game and Render colors use separate listener types, because each context has its own Color
/// component and event system.
/// </summary>
[DontGenerate(false)]public sealed class GameColorListenerComponent : Entitas.IComponent { public List<IGameColorListener> value;    }
[DontGenerate(false)]public sealed class GameDestroyedListenerComponent : Entitas.IComponent { public List<IGameDestroyedListener> value;    }
[DontGenerate(false)]public sealed class GameEffectStatusListenerComponent : Entitas.IComponent { public List<IGameEffectStatusListener> value;    }
/// <summary>
/// Teardown listeners exist per context because the Teardown flag is declared in all four contexts.
/// The GameInfo, Game and Input teardown systems pass only the entity.
/// </summary>
[DontGenerate(false)]public sealed class GameInfoTeardownListenerComponent : Entitas.IComponent { public List<IGameInfoTeardownListener> value;    }
[DontGenerate(false)]public sealed class GamePositionListenerComponent : Entitas.IComponent { public List<IGamePositionListener> value;    }
[DontGenerate(false)]public sealed class GameTeardownListenerComponent : Entitas.IComponent { public List<IGameTeardownListener> value;    }
[DontGenerate(false)]public sealed class GameTipsListenerComponent : Entitas.IComponent { public List<IGameTipsListener> value;    }
[DontGenerate(false)]public sealed class InputTeardownListenerComponent : Entitas.IComponent { public List<IInputTeardownListener> value;    }
/// <summary>
/// One entity holding this list hears ItemShield additions on any gameInfo entity, not just its
/// own.
/// </summary>
[DontGenerate(false)]public sealed class ItemShieldListenerComponent : Entitas.IComponent { public List<IItemShieldListener> value;    }
[DontGenerate(false)]public sealed class RenderColorListenerComponent : Entitas.IComponent { public List<IRenderColorListener> value;    }
[DontGenerate(false)]public sealed class RenderDestroyedListenerComponent : Entitas.IComponent { public List<IRenderDestroyedListener> value;    }
[DontGenerate(false)]public sealed class RenderEffectStatusListenerComponent : Entitas.IComponent { public List<IRenderEffectStatusListener> value;    }
[DontGenerate(false)]public sealed class RenderPositionListenerComponent : Entitas.IComponent { public List<IRenderPositionListener> value;    }
[DontGenerate(false)]public sealed class RenderTeardownListenerComponent : Entitas.IComponent { public List<IRenderTeardownListener> value;    }
[DontGenerate(false)]public sealed class RotateListenerComponent : Entitas.IComponent { public List<IRotateListener> value;    }
[DontGenerate(false)]public sealed class SliceInfoListenerComponent : Entitas.IComponent { public List<ISliceInfoListener> value;    }
[DontGenerate(false)]public sealed class StateInfoListenerComponent : Entitas.IComponent { public List<IStateInfoListener> value;    }
[DontGenerate(false)]public sealed class VibrateListenerComponent : Entitas.IComponent { public List<IVibrateListener> value;    }
