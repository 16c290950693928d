/*
 * Drives material profiles for every scene mode and target object type. In Start it builds a grid
 * of event nodes, indexed first by scene mode and then by object type, from the level's default
 * back event type. StartEvent pushes profiles from an event's map into each node under a holder
 * key and appends scene-mode entries for that holder. StopEvent withdraws both by the same key.
 * Each frame every node advances, but only the nodes of the current scene mode write their
 * parameters. Material handlers register into one node per scene mode, chosen by their object
 * type.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class MaterialController2 : MonoBehaviour
{
    /// <summary>
    /// Both counts size the node grid, and loops cast indices 0 to Count-1 back to these enums, so
    /// each enum's values must form exactly that contiguous range.
    /// </summary>
    public static readonly int SceneModesCount = System.Enum.GetValues(typeof(CommonMaterialPropertiesMap.SceneTypeMap.SceneMode)).Length;
    public static readonly int ObjectTypesCount = System.Enum.GetValues(typeof(CommonMaterialPropertiesMap.TargetTypeMap.TargetObjectType)).Length;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy only while it still refers to this component.
    /// </summary>
    public static MaterialController2 Instance { get; private set; }

    public CommonMaterialPropertiesMap CommonMaterialProperties { get; private set; }


    private CommonMaterialPropertiesMap.SceneTypeMap.SceneMode _currentSceneMode;
    public CommonMaterialPropertiesMap.SceneTypeMap.SceneMode CurrentSceneMode
    {
        get
        {
            return _currentSceneMode;
        }
        // Setting the mode also forwards it to the level background and reapplies the new mode's
        // nodes and scene mode at once. ApplyMaterialParams reads lists filled in Start, so this
        // must not be set before Start has run.
        set
        {
            _currentSceneMode = value;

            CombatCamera.Instance.LevelBackground.SceneMode = value;

            ApplyMaterialParams();
        }
    }

    /// <summary>
    /// Outer index is scene mode and inner index is object type; both levels are filled in Start.
    /// </summary>
    private readonly List<List<MaterialEventNode2>> _eventNodes = new List<List<MaterialEventNode2>>(SceneModesCount);
    /// <summary>
    /// Per scene mode, holder entries kept in the order they were added; the last entry decides how
    /// the scene mode is applied.
    /// </summary>
    private readonly List<LinkedList<SceneModeHolder2>> _sceneModeHolders = new List<LinkedList<SceneModeHolder2>>(SceneModesCount);

    private void Awake()
    {
        Instance = this;

        CommonMaterialProperties = Resources.Load<CommonMaterialPropertiesMap>("DesignData/MaterialProfiles/CommonMaterialPropertiesMap");
    }


    private void Start()
    {
        // Each scene mode gets a base entry with a null holder, built from this default type, so
        // its holder list is non-empty before any event starts.
        CommonMaterialPropertiesMap.EventTypeMap.EventType defaultBackType = Global.Instance.CurrentLevel.Layer.DefaultBackType;

        for (int i = 0; i < SceneModesCount; i++)
        {
            // All holder lists are created before the next loop because AddSceneMode indexes them
            // by mode.
            _sceneModeHolders.Add(new LinkedList<SceneModeHolder2>());
        }

        for (int i = 0; i < SceneModesCount; i++)
        {
            CommonMaterialPropertiesMap.SceneTypeMap.SceneMode mode = (CommonMaterialPropertiesMap.SceneTypeMap.SceneMode)i;
            var targetTypeMap = CommonMaterialProperties.FindOrAddTargetTypeMap(defaultBackType, mode, false);
            AddSceneMode(mode, null, targetTypeMap);

            var nodes = new List<MaterialEventNode2>(ObjectTypesCount);
            for (int j = 0; j < ObjectTypesCount; j++)
            {
                var node = new MaterialEventNode2();
                // No length check here, so the default map must supply a profile for every object
                // type.
                var profile = targetTypeMap.MaterialProfiles[j];
                node.MaterialProfile = profile;
                nodes.Add(node);
            }

            _eventNodes.Add(nodes);
        }
    }


    private void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    private void Update()
    {
       UpdateMaterialParams(Time.deltaTime);
    }

    public void StartEvent(CommonMaterialPropertiesMap.EventTypeMap.EventType eventType, object holder, IEnumerable<MaterialHandler2> exclusiveObjects = null)
    {
        for (int i = 0; i < SceneModesCount; i++)
        {
            var nodes = _eventNodes[i];
            for (int j = 0; j < ObjectTypesCount; j++)
            {
                var mode = (CommonMaterialPropertiesMap.SceneTypeMap.SceneMode)i;
                var map = CommonMaterialProperties.FindOrAddTargetTypeMap(eventType, mode, false);
                AddSceneMode(mode, holder, map);

                var node = nodes[j];
                // Maps with fewer profiles than object types leave the remaining nodes untouched;
                // with 3 profiles and 5 types, nodes 3 and 4 keep their current state.
                if (map.MaterialProfiles.Count() <= j)
                    continue;

                var profile = map.MaterialProfiles[j];

                node.StartEvent(holder, profile, 0f, exclusiveObjects);
            }
        }

        // Reapplies right away so the new profiles show without waiting for Update.
        ApplyMaterialParams();
    }

    public void StopEvent(object holder)
    {
        for (int i = 0; i < SceneModesCount; i++)
        {
            var nodes = _eventNodes[i];
            for (int j = 0; j < ObjectTypesCount; j++)
            {
                nodes[j].StopEvent(holder);
            }
        }

        // Removes every entry for this holder from all scene modes, which can bring an earlier
        // holder's entry back to the end of a list.
        RemoveSceneMode(holder);

        ApplyMaterialParams();
    }

    public void RemoveHandlersFromParentNodes(IEnumerable<MaterialHandler2> handlers)
    {
        for (int i = 0; i < SceneModesCount; i++)
        {
            var nodes = _eventNodes[i];
            for (int j = 0; j < ObjectTypesCount; j++)
            {
                nodes[j].RemoveHandlersFromParentNodes(handlers);
            }
        }
    }

    public void ApplyMaterialParams()
    {
        var idx = (int)CurrentSceneMode;

        var nodes = _eventNodes[idx];
        foreach (var node in nodes)
        {
            node.ApplyMaterialParams();
        }

        var holders = _sceneModeHolders[idx];
        var lastHolder = holders.Last;
        // Lumination is on if any holder in the mode asks for it, though only the last holder is
        // applied. For example, with a default entry and then an event entry with UseLumination,
        // the event entry is applied with lumination on.
        var enabledLumination = holders.Any(x => x.UseLumination);
        if (lastHolder != null)
        {
            lastHolder.Value.ApplySceneMode(enabledLumination);
        }
    }

    public void UpdateMaterialParams(float dt)
    {
        for (int i = 0; i < SceneModesCount; i++)
        {
            var nodes = _eventNodes[i];
            // Nodes of other modes still advance, so their timing stays current when the mode
            // switches.
            bool isCurrentMode = (int)CurrentSceneMode == i;
            for (int j = 0; j < ObjectTypesCount; j++)
            {
                var node = nodes[j];
                node.Update(dt);
                if (isCurrentMode)
                {
                    node.ApplyMaterialParams();
                }
            }
        }
    }

    /// <summary>
    /// Only the nodes are reset; the scene-mode holder entries stay as they are.
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < SceneModesCount; i++)
        {
            var nodes = _eventNodes[i];
            for (int j = 0; j < ObjectTypesCount; j++)
            {
                nodes[j].Reset();
            }
        }
    }

    public void OnMaterialHandlerStarted(MaterialHandler2 materialHandler)
    {
        var targetObjectType = materialHandler.ObjectType;

        for (int i = 0; i < SceneModesCount; i++)
        {
            // The object type's value indexes the inner node list directly.
            var node = _eventNodes[i][(int)targetObjectType];
            // The flag tells the node whether this handler's scene mode is the one currently
            // shown.
            node.AddMaterialHandler(materialHandler, (int)CurrentSceneMode == i);
        }
    }

    public void OnMaterialhandlerDestroyed(MaterialHandler2 materialHandler)
    {
        var targetObjectType = materialHandler.ObjectType;

        for (int i = 0; i < SceneModesCount; i++)
        {
            var node = _eventNodes[i][(int)targetObjectType];
            node.RemovematerialHandler(materialHandler);
        }
    }

    private void AddSceneMode(CommonMaterialPropertiesMap.SceneTypeMap.SceneMode sceneMode, object holder, CommonMaterialPropertiesMap.TargetTypeMap targetTypeMap)
    {
        var holderData = new SceneModeHolder2(holder, targetTypeMap);
        // Appended at the end so the newest holder becomes the one applied for this mode.
        _sceneModeHolders[(int)sceneMode].AddLast(holderData);
    }

    private void RemoveSceneMode(object holder)
    {
        foreach (var holders in _sceneModeHolders)
        {
            // Holders are compared by reference, since both sides are typed as object.
            holders.RemoveAll(x => x.Holder == holder); 
        }
    }
}
