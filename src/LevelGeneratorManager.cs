/*
 * Builds an endless track by chaining section prefabs end to end, keeping up to six pieces ahead
 * on each route and choosing each piece by weighted random draw over the active container's
 * difficulties, groups and sections. GetPathData projects a position onto the current section and,
 * near its end, calls SwitchSection, which retires the piece behind, refills through RefreshBranch
 * and advances the counters that change container and group. Branching pieces split a route in
 * three until SwitchBranch keeps one. EnterSpecial and ExitSpecial swap a portal's prebuilt branch
 * in and out. StartGenerator must run first, and StopGenerator tears everything down.
 */
using System.Collections.Generic;
using AdvancedInspector;
using UnityEngine;

[AdvancedInspector]
public class LevelGeneratorManager : Manager<LevelGeneratorManager>
{
    #region Constants/Fields
    /// <summary>
    /// RefreshBranch tops each route up to this many pieces, counting up to a branching piece or
    /// the branch's end.
    /// </summary>
    private const int MAX_SECTIONS_COUNT = 6;
    /// <summary>
    /// GetPathData switches section when the offset comes within this distance of a path's end. It
    /// is also the delay in seconds before a new section's gameplay spawns.
    /// </summary>
    private const float THRESHOLD = 0.1f;
    [Inspect]
    public AdvancedSteps[] steps;
    [Inspect]
    public GameObject specialFairy;
    private GameObject fairyInstance;
    private GeneratorContainer specialContainer;
    private Portal portal;
    private GeneratorContainer container;
    /// <summary>
    /// Holds the sport flag of the wrapper last picked by SwitchContainer.
    /// </summary>
    private bool isContainerSport;
    [Inspect, ReadOnly]
    private int spawnGroupIndex;
    [Inspect, ReadOnly]
    private int spawnGroupCount;
    [Inspect, ReadOnly]
    private int spawnContainerCount;
    [Inspect, ReadOnly]
    private int spawnContainerTarget;
    /// <summary>
    /// While these flags are set, GetAvailableDifficulties narrows its result to difficulties
    /// flagged for a container run's first or last piece.
    /// </summary>
    private bool lastSpawn;
    private bool firstSpawn;
    /// <summary>
    /// Counts every spawn attempt across all branches; the StartSpawn and StopSpawn windows of
    /// difficulties are tested against it.
    /// </summary>
    private int spawnCount;
    private LevelBranch currentBranch;
    private LevelBranch previousBranch;
    private LevelInstance currentSection;
    private LevelInstance previousSection;
    private bool running;
    [Inspect]
    public float delayBeforeDestruction = 5f;
    [Inspect]
    public ContainerGroup tutorial = new ContainerGroup();
    [Inspect]
    public ContainerWrapper special = new ContainerWrapper();
    [Inspect]
    public List<ContainerGroup> groups = new List<ContainerGroup>();
    /// <summary>
    /// Holds one loaded container per distinct wrapper name; SwitchContainer looks containers up
    /// here.
    /// </summary>
    private Dictionary<string, GeneratorContainer> containers = new Dictionary<string, GeneratorContainer>();
    #endregion

    #region Events
    public event SenderEventHandler SpawnSection;
    #endregion

    #region Properties
    public Portal Portal
    {
        get { return portal; }
    }

    public bool InSpecial
    {
        get { return portal != null;}
    }

    [Inspect, ReadOnly]
    public GeneratorContainer Container
    {
        get { return container; }
        set { container = value; }
    }

    public bool IsContainerSport
    {
        get { return isContainerSport; }
    }

    public int SpawnCount
    {
        get { return spawnCount; }
    }

    [Inspect]
    public LevelBranch CurrentBranch
    {
        get { return currentBranch;}
    }

    [Inspect]
    public LevelBranch PreviousBranch
    {
        get { return previousBranch; }
    }

    [Inspect]
    public LevelInstance CurrentSection
    {
        get { return currentSection; }
    }

    [Inspect]
    public LevelInstance PreviousSection
    {
        get { return previousSection; }
    }

    public bool Running
    {
        get { return running;}
    }
    #endregion

    #region Init Methods
    /// <summary>
    /// Loads each named container once, so later wrappers that repeat a name reuse the first
    /// instance. The special container is loaded and started here so that SpawnSpecial can draw
    /// from it at any time.
    /// </summary>
    private void Awake()
    {
        for (int i = 0; i < groups.Count; i++)
        {
            for (int j = 0; j < groups[i].Containers.Count; j++)
            {
                if (!containers.ContainsKey(groups[i].Containers[j].Container))
                {
                    containers.Add(groups[i].Containers[j].Container, groups[i].Containers[j].Load());
                }
            }
        }

        specialContainer = special.Load();
        specialContainer.Start();
    }

    private void Start()
    {
        // StopGenerator's parameter list fits this event, so a stopped run clears the track.
        GameManager.RunStopped += StopGenerator;
    }
    #endregion

    #region Generator Methods
    /// <summary>
    /// Resets all counters, then seeds the first container. In the tutorial this is the tutorial
    /// group's first wrapper, with the group's maximumSpawnCount as its target. Otherwise it is the
    /// first group's first wrapper with a random target. Integer Random.Range excludes its maximum,
    /// so a range of 10 to 20 gives a target from 10 to 19.
    /// </summary>
    public void StartGenerator()
    {
        running = true;
        isContainerSport = false;

        spawnGroupIndex = 0;
        spawnGroupCount = 0;
        spawnContainerCount = 0;
        spawnContainerTarget = 0;
        spawnCount = 0;

        if (Manager<GameManager>.Instance.Tutorial)
        {
            // Load returns a fresh copy rather than the cached one; GetAvailableWrapper compares
            // containers by name, so this copy still matches its wrapper.
            container = tutorial.Containers[0].Load();
            spawnContainerTarget = tutorial.maximumSpawnCount;
        }
        else
        {
            container = groups[0].Containers[0].Load();
            spawnContainerTarget = Random.Range(groups[0].Containers[0].minimumSpawnLength, groups[0].Containers[0].maximumSpawnLength);
        }
        

        GenerateLevel();
    }

    /// <summary>
    /// Destroys the current branch at once, including any sub-branches of branching pieces through
    /// LevelInstance.Destroy, and also destroys the piece behind it. It then zeroes the counters
    /// and calls Start on every cached container.
    /// </summary>
    public void StopGenerator(object sender = null, bool isFinish = false)
    {
        running = false;
        container = null;

        if (currentBranch != null)
        {
            currentBranch.Destroy();
            currentBranch = null;
        }

        if (previousSection != null)
        {
            previousSection.Destroy();
        }

        isContainerSport = false;

        spawnGroupIndex = 0;
        spawnGroupCount = 0;
        spawnContainerCount = 0;
        spawnContainerTarget = 0;
        spawnCount = 0;

        foreach (GeneratorContainer i in containers.Values)
        {
            i.Start();
        }
    }

    /// <summary>
    /// Does nothing if no container is set. Without a current branch, it creates a middle branch
    /// seeded with one picked section. RefreshBranch then fills the branch to six pieces, and the
    /// first piece becomes the current section.
    /// </summary>
    private void GenerateLevel()
    {
        if (container == null)
        {
            return;
        }

        container.Start();

        if (currentBranch == null)
        {
            currentBranch = new LevelBranch(LevelBranch.BranchType.Middle);
            InstantiateSection(currentBranch, PickRandomSection(Container));
        }

        RefreshBranch(currentBranch, 0);

        if (currentBranch != null && currentBranch.sections.Count > 0)
        {
            currentSection = currentBranch.sections[0];
        }
    }
    #endregion

    #region Utils
    /// <summary>
    /// With no current section, it returns false, a zero projection and tangent, and an up normal.
    /// Once the projected offset is within 0.1 of the path's total length, it switches section and
    /// projects again onto the new current path, so a caller crossing a seam gets data from the
    /// piece ahead.
    /// </summary>
    public bool GetPathData(Vector3 position, out Vector3 tangeant, out Vector3 normal, out Vector3 projection)
    {
        projection = Vector3.zero;
        tangeant = Vector3.zero;
        normal = Vector3.up;

        if (currentSection == null || currentSection.path == null)
        {
            return false;
        }

        Path path = currentSection.path;

        float offset;
        projection = path.Project(position, out offset);

        if (offset >= path.TotalLength - THRESHOLD)
        {
            SwitchSection();
            
            path = currentSection.path;
            projection = path.Project(position, out offset);
        }

        tangeant = path.GetTangeant(offset);
        normal = path.GetDirection(offset);

        return true;
    }

    /// <summary>
    /// Returns a signed horizontal distance, with both points flattened to y = 0. Example: on a
    /// path heading along +z, a position one unit along +x from its projection gives toMiddle
    /// (-1,0,0), a cross with up of (0,0,-1) and a dot of -1, so the result is +1; the mirrored
    /// point gives -1. A point on the path normalizes to zero and returns 0.
    /// </summary>
    public float GetDistanceFromCenter(Vector3 position)
    {
        if (currentSection == null)
        {
            return 0f;
        }

        float offset;
        Vector3 projection = currentSection.path.Project(position, out offset);
        projection.y = 0f;
        position.y = 0f;

        //            P 
        //            |
        // A(Proj)----x----B(or M)

        // P = Position
        // A = Projection
        // x = point
        // B or M = Offset

        Vector3 tangeant = currentSection.path.GetTangeant(offset);
        Vector3 toMiddle = Vector3.Normalize(projection - position);
        Vector3 cross = Vector3.Cross(toMiddle, Vector3.up);
        float dot = Vector3.Dot(cross, tangeant);

        if (dot == 0f)
        {
            return 0f;
        }

        if (dot < 0f)
        {
            return Vector3.Distance(position, projection);
        }

        return -Vector3.Distance(position, projection);
    }

    public Path GetCurrentPath()
    {
        if (currentSection != null)
        {
            return currentSection.path;
        }

        return null;
    }

    /// <summary>
    /// Keeps the chosen sub-branch of the branching piece under the player. It destroys the two
    /// siblings and the branch holding the branching piece, and swaps the current section's path
    /// for the chosen route's path. Each sub-branch's first entry shares the branching piece's
    /// GameObject, which DestroyBranch skips, so the piece underfoot survives and becomes the
    /// chosen branch's first entry.
    /// </summary>
    public void SwitchBranch(LevelBranch branch)
    {
        LevelBrancher brancher = currentSection.brancher;

        if (brancher == null)
        {
            UDebug.LogError("[MODULES] Trying to switch branch while the player is not on a brancher.");
            return;
        }

        if (brancher.leftBranch == branch)
        {
            if (brancher.middleBranch != null)
            {
                DestroyBranch(brancher.middleBranch);
            }

            if (brancher.rightBranch != null)
            {
                DestroyBranch(brancher.rightBranch);
            }

            currentSection.path = brancher.leftPath;
        }
        else if (brancher.middleBranch == branch)
        {
            if (brancher.leftBranch != null)
            {
                DestroyBranch(brancher.leftBranch);
            }

            if (brancher.rightBranch != null)
            {
                DestroyBranch(brancher.rightBranch);
            }

            currentSection.path = brancher.middlePath;
        }
        else if (brancher.rightBranch == branch)
        {
            if (brancher.leftBranch != null)
            {
                DestroyBranch(brancher.leftBranch);
            }

            if (brancher.middleBranch != null)
            {
                DestroyBranch(brancher.middleBranch);
            }

            currentSection.path = brancher.rightPath;
        }
        else
        {
            UDebug.LogError("[MODULES] Trying to switch to a branch that is not part of the current brancher.");
            return;
        }

        DestroyBranch(currentBranch);

        currentBranch = branch;
    }

    /// <summary>
    /// Selects the first step beyond the current distance, or the last step once all have been
    /// passed, and returns true with that step's chance. Example: with steps at 100 and 500 and a
    /// distance of 300, the second step is selected. A chance of 0.25 then returns true for rolls
    /// of 0.25 or less, about one in four.
    /// </summary>
    public bool IsNextPatternAdvanced()
    {
        if (steps.Length == 0)
        {
            return false;
        }

        float currentDistance = Manager<ScoreManager>.Instance.Distance;

        int step = -1;

        for (int i = 0; i < steps.Length; i++)
        {
            if (steps[i].distance > currentDistance)
            {
                step = i;
                break;
            }
        }

        if (step == -1)
        {
            step = steps.Length - 1;
        }

        float next = UnityEngine.Random.Range(0f, 1f);

        if (next <= steps[step].chance)
        {
            return true;
        }

        return false;
    }
    #endregion

    #region Specials
    /// <summary>
    /// Builds a detached middle branch from the special container, placed 500 units above the
    /// portal's root and parented to it. It holds the first piece plus count more, so
    /// Random.Range(min, max) pieces in total; for example, 3 and 6 give 3 to 5 pieces. Only the
    /// first pick uses firstSpawn and only the last uses lastSpawn. Picked pieces lose weight, but
    /// no IncreaseWeigth pass runs. Any failed pick returns null.
    /// </summary>
    public LevelBranch SpawnSpecial(Portal portal)
    {
        if (specialContainer == null || portal == null)
        {
            return null;
        }

        LevelBranch branch = new LevelBranch(LevelBranch.BranchType.Middle);

        int count = UnityEngine.Random.Range(special.minimumSpawnLength, special.maximumSpawnLength) - 1;

        firstSpawn = true;

        LevelSection section = PickRandomSection(specialContainer);

        if (section == null)
        {
            UDebug.LogError("Failed to get a first special section.");
            return null;
        }

        section.Weight -= section.WeightReduction;
        section.Group.Weight -= section.Group.WeightReduction;

        Vector3 pos = portal.transform.root.position;
        pos.y += 500f;
        Quaternion rot = portal.transform.root.rotation;

        GameObject instance = HierarchicalPrefabUtility.Instantiate(section.Prefab, pos, rot);
        DontDestroyOnLoad(instance);
        instance.transform.parent = portal.transform.root;

        LevelInstance spawnedSection = new LevelInstance(section, instance.GetComponent<Path>(), instance, null);
        branch.sections.Add(spawnedSection);

        firstSpawn = false;

        for (int i = 0; i < count; i++)
        {
            if (i == count - 1)
            {
                lastSpawn = true;
            }

            LevelSection newSection = PickRandomSection(specialContainer);

            if (newSection == null)
            {
                UDebug.LogError("Failed to get a following special section.");
                return null;
            }

            newSection.Weight -= newSection.WeightReduction;
            newSection.Group.Weight -= newSection.Group.WeightReduction;

            // Each piece starts where the previous path's Evaluate(1) lands and faces from
            // Evaluate(0.99) toward that point, continuing the previous piece's final direction.
            pos = spawnedSection.path.Evaluate(1f);
            rot = Quaternion.LookRotation(pos - spawnedSection.path.Evaluate(0.99f), Vector3.up);

            instance = HierarchicalPrefabUtility.Instantiate(newSection.Prefab, pos, rot);
            DontDestroyOnLoad(instance);
            instance.transform.parent = portal.transform.root;

            spawnedSection = new LevelInstance(newSection, instance.GetComponent<Path>(), instance, null);
            branch.sections.Add(spawnedSection);
        }

        lastSpawn = false;

        return branch;
    }

    /// <summary>
    /// Saves the current branch and section for ExitSpecial, then makes the portal's Instance
    /// branch current, starting at its first piece. While portal is set, SwitchSection only steps
    /// through that branch, without spawning or destroying anything.
    /// </summary>
    public void EnterSpecial(Portal portal)
    {
        // Start special generation ...
        this.portal = portal;
        previousSection = currentSection;
        previousBranch = currentBranch;

        currentBranch = portal.Instance;
        currentSection = currentBranch.sections[0];

        if (specialFairy != null)
        {
            fairyInstance = Instantiate(specialFairy, currentSection.path.GetPosition(0f), Quaternion.identity) as GameObject;
        }
    }

    /// <summary>
    /// Restores the saved branch and section and clears portal, which ends InSpecial. Does nothing
    /// if no special is active.
    /// </summary>
    public void ExitSpecial()
    {
        if (portal == null)
        {
            return;
        }

        currentBranch = previousBranch;
        currentSection = previousSection;

        previousBranch = null;
        previousSection = null;

        portal = null;

        if (fairyInstance != null)
        {
            Destroy(fairyInstance);
        }
    }
    #endregion

    #region Managing
    /// <summary>
    /// Nothing happens while the player is dead. Order matters here: the group and container checks
    /// run first, and the first and last flags must be set before RefreshBranch picks the next
    /// piece, because GetAvailableDifficulties reads them.
    /// </summary>
    private void SwitchSection()
    {
        if (!Player.Instance.Alive)
        {
            return;
        }

        if (InSpecial)
        {
            if (currentBranch.sections.Count > 1)
            {
                currentSection = currentBranch.sections[1];
                currentBranch.sections.RemoveAt(0);
            }

            return;
        }

        // Group counts include spawn attempts on every sub-branch.
        if (spawnGroupCount >= groups[spawnGroupIndex].maximumSpawnCount)
        {
            SwitchGroup();
        }

        lastSpawn = false;
        firstSpawn = false;

        // Example with a target of 12: at a count of 12, lastSpawn makes the piece spawned next,
        // which takes the count to 13, draw from last-spawn difficulties. On the following switch,
        // 12 < 13 picks a new container, and its count reset to 0 sets firstSpawn for its first
        // piece.
        if (spawnContainerTarget < spawnContainerCount)
        {
            SwitchContainer();
        }

        if (spawnContainerTarget == spawnContainerCount)
        {
            lastSpawn = true;
        }

        if (spawnContainerCount == 0)
        {
            firstSpawn = true;
        }

        // A lone piece stays current, because there is nothing ahead to move onto.
        if (currentBranch.sections.Count == 1)
        {
            return;
        }

        // The piece being left remains in the scene for delayBeforeDestruction seconds.
        DestroyInstance(currentSection);

        previousSection = currentSection;
        
        currentSection = currentBranch.sections[1];
        currentBranch.sections.RemoveAt(0);
        
        // With no branching piece ahead, this refill spawns one piece to restore six.
        RefreshBranch(currentBranch, 0);

        if( currentSection != null ) {
            if( currentSection.pattern != null && currentSection.pattern.data != null ) {
                Manager<RunAnalyticsManager>.Instance.addLineToPatternOrder( currentSection.pattern.data.Name );
            }
            if( currentSection.data != null ) {
                Manager<RunAnalyticsManager>.Instance.addLineToTrackOrder( currentSection.data.Label );
            }
        }
    }

    /// <summary>
    /// Past the last group, the index stays on the last group, which keeps restarting its count.
    /// </summary>
    private void SwitchGroup()
    {
        spawnGroupIndex++;

        if (spawnGroupIndex >= groups.Count)
        {
            spawnGroupIndex = groups.Count - 1;
        }

        spawnGroupCount = 0;
    }

    /// <summary>
    /// Picks a wrapper uniformly from the available ones and draws a length in [min, max). A
    /// positive length installs the cached container, restarts it and zeroes the count. A zero
    /// length keeps the old container and count, so the next SwitchSection picks again.
    /// </summary>
    private void SwitchContainer()
    {
        List<ContainerWrapper> available = GetAvailableWrapper();

        int wrapper = Random.Range(0, available.Count);

        spawnContainerTarget = Random.Range(available[wrapper].minimumSpawnLength, available[wrapper].maximumSpawnLength);
        isContainerSport = available[wrapper].sport;

        if (spawnContainerTarget > 0)
        {
            container = containers[available[wrapper].Container];
            container.Start();
            spawnContainerCount = 0;
        }
    }

    /// <summary>
    /// Lists the current group's wrappers, skipping the active container by name. Non-sport
    /// wrappers always qualify; sport wrappers qualify only when the ball bag holds a projectile
    /// type. If none qualify, the same filter runs again with the active container allowed back in.
    /// </summary>
    private List<ContainerWrapper> GetAvailableWrapper()
    {
        List<ContainerWrapper> available = new List<ContainerWrapper>();

        bool usingProjectile = Player.Instance.BallBag.GetProjectileType() != null;

        for (int i = 0; i < groups[spawnGroupIndex].Containers.Count; i++)
        {
            ContainerWrapper current = groups[spawnGroupIndex].Containers[i];

            if (container.name == current.Container)
            {
                continue;
            }
            
            if (usingProjectile && current.sport)
            {
                available.Add(current);
            }
            else if (!current.sport)
            {
                available.Add(current);
            }
        }

        if (available.Count == 0)
        {
            for (int i = 0; i < groups[spawnGroupIndex].Containers.Count; i++)
            {
                ContainerWrapper current = groups[spawnGroupIndex].Containers[i];

                if (usingProjectile && current.sport)
                {
                    available.Add(current);
                }
                else if (!current.sport)
                {
                    available.Add(current);
                }
            }
        }

        return available;
    }

    /// <summary>
    /// Schedules delayed destruction of every piece except the one sharing the current section's
    /// GameObject, then empties the list. The comparison is on GameObject because sub-branch first
    /// entries share their branching piece's object.
    /// </summary>
    private void DestroyBranch(LevelBranch branch)
    {
        for (int i = branch.sections.Count - 1; i >= 0; i--)
        {
            if (branch.sections[i].gameObject != currentSection.gameObject)
            {
                DestroyInstance(branch.sections[i]);
            }
        }

        branch.sections.Clear();
    }

    private void DestroyInstance(LevelInstance section)
    {
        StartCoroutine(DelayDestroyInstance(section));
    }

    /// <summary>
    /// Destruction also waits out any time the player is dead, so no piece is removed during a
    /// death.
    /// </summary>
    System.Collections.IEnumerator DelayDestroyInstance(LevelInstance instance)
    {
        yield return new WaitForSeconds(delayBeforeDestruction);

        while (!Player.Instance.Alive)
        {
            yield return null;
        }

        Destroy(instance.gameObject);
    }
    #endregion

    #region Refreshing
    /// <summary>
    /// spawned is the number of pieces already ahead on the parent route. Counting stops at the
    /// first branching piece, which is not counted itself, and each of its sub-branches is
    /// refreshed with that count. Without a branching piece, the branch is topped up to
    /// MAX_SECTIONS_COUNT. Example: two plain pieces followed by a branching piece pass 2 to each
    /// sub-branch; the single shared entry makes 3, so three pieces spawn per route.
    /// </summary>
    private void RefreshBranch(LevelBranch branch, int spawned)
    {
        int count = spawned;
        bool complete = false;

        for (int i = 0; i < branch.sections.Count; i++)
        {
            LevelInstance section = branch.sections[i];

            if (section.brancher != null)
            {
                complete = true;

                if (section.brancher.leftBranch != null)
                {
                    RefreshBranch(section.brancher.leftBranch, count);
                }

                if (section.brancher.middleBranch != null)
                {
                    RefreshBranch(section.brancher.middleBranch, count);
                }

                if (section.brancher.rightBranch != null)
                {
                    RefreshBranch(section.brancher.rightBranch, count);
                }

                break;
            }

            count++;
        }

        if (!complete)
        {
            for (int i = count; i < MAX_SECTIONS_COUNT; i++)
            {
                // Counters advance for each attempt, even when no section can be picked and
                // nothing spawns.
                spawnCount++;

                spawnGroupCount++;
                spawnContainerCount++;

                InstantiateSection(branch, PickRandomSection(Container));
            }
        }
    }
    #endregion

    #region Sections Picking
    /// <summary>
    /// Narrows to the difficulties allowed now, draws a group by weight, then draws a section
    /// within it by weight. Example: weights 1, 2 and 3 total 6; a roll of 2.5 leaves 1.5 after the
    /// first and -0.5 after the second, so the second section is picked. Returns null when any
    /// stage comes up empty.
    /// </summary>
    private LevelSection PickRandomSection(GeneratorContainer container)
    {
        List<LevelDifficulty> availableDifficulties = GetAvailableDifficulties(container);

        LevelGroup pickedGroup = null;
        List<LevelSection> pickedSections = null;

        if (availableDifficulties == null || availableDifficulties.Count == 0)
        {
            UDebug.Log("[MODULES] There's no difficulty available at spawn '" + spawnCount + "'");
            return null;
        }

        pickedGroup = PickRandomGroup(availableDifficulties);

        if (pickedGroup == null)
        {
            UDebug.Log("[MODULES] There's no group for difficulties '" + GetDifficultiesString(availableDifficulties) + "'");
            return null;
        }

        pickedSections = GetValidSections(pickedGroup);

        if (pickedSections == null || pickedSections.Count == 0)
        {
            UDebug.LogWarning("[PATTERNS] There's no GPI for the section '" + pickedSections + "' in difficulties '" + GetDifficultiesString(availableDifficulties) + "'. No GPI will spawn");
            return null;
        }

        float totalWeigth = GetTotalWeigth(pickedSections);

        float pick = UnityEngine.Random.Range(0f, totalWeigth);

        for (int s = 0; s < pickedSections.Count; s++)
        {
            LevelSection section = pickedSections[s];

            pick -= section.Weight;

            if (pick <= 0f)
            {
                return section;
            }
        }

        return null;
    }

    private string GetDifficultiesString(List<LevelDifficulty> difficulties)
    {
        string str = string.Empty;

        for (int i = 0; i < difficulties.Count; i++)
        {
            str += difficulties[i].Name + ", ";
        }

        return str;
    }

    /// <summary>
    /// Runs the same weighted draw over positive-weight groups. A group listed under several
    /// difficulties appears once per difficulty and gains chance accordingly. A zero total means
    /// the list is empty, so null follows the logged error.
    /// </summary>
    private LevelGroup PickRandomGroup(List<LevelDifficulty> difficulties)
    {
        List<LevelGroup> pickedGroups = GetValidGroups(difficulties);

        float totalWeigth = GetTotalWeigth(pickedGroups);

        float pick = UnityEngine.Random.Range(0f, totalWeigth);

        if (pick == 0f)
        {
            UDebug.LogError("[MODULES] The total weight is '0'. It means there's no group available for the difficulties '" + GetDifficultiesString(difficulties) + "'. Make sure at least 1 group has a weight of 1 or more in these difficulties.");
        }

        for (int g = 0; g < pickedGroups.Count; g++)
        {
            LevelGroup group = pickedGroups[g];

            pick -= group.Weight;

            if (pick <= 0f)
            {
                return group;
            }
        }

        return null;
    }
    #endregion

    #region Sections Instanciation
    /// <summary>
    /// Appends a section at the end of the branch's last piece, or at the origin for an empty
    /// branch. Its own weight and its group's weight drop by their reductions, and IncreaseWeigth
    /// then raises all others. A prefab without a Path is destroyed. Branching prefabs get their
    /// sub-branches before being added, and gameplay spawns after THRESHOLD seconds.
    /// </summary>
    private void InstantiateSection(LevelBranch branch, LevelSection section)
    {
        if (branch == null)
        {
            UDebug.LogError("[MODULES] Null branch in level generator.");
            return;
        }

        if (section == null)
        {
            UDebug.LogError("[MODULES] No level data to spawn object.");
            return;
        }

        if (section.Prefab == null)
        {
            UDebug.LogWarning("[MODULES] Level Data with no attached object.");
            return;
        }

        section.Weight -= section.WeightReduction;
        section.Group.Weight -= section.Group.WeightReduction;

        Vector3 position = Vector3.zero;
        Quaternion rotation = Quaternion.identity;

        if (branch.sections.Count > 0)
        {
            LevelInstance parent = branch.sections[branch.sections.Count - 1];

            position = parent.path.Evaluate(1f);
            rotation = Quaternion.LookRotation(position - parent.path.Evaluate(0.99f), Vector3.up);
        }

        GameObject instance = HierarchicalPrefabUtility.Instantiate(section.Prefab, position, rotation);
        DontDestroyOnLoad(instance);

        Path path = instance.GetComponent<Path>();

        if (path == null)
        {
            UDebug.LogError("[MODULES] Instanciated object '" + instance + "' has no path. Destroying instance.");
            Destroy(instance);
            return;
        }

        LevelBrancher brancher = instance.GetComponent<LevelBrancher>();

        IncreaseWeigth(section);

        LevelInstance spawnedSection = new LevelInstance(section, path, instance, brancher);

        if (brancher != null)
        {
            CreateBranches(brancher, spawnedSection);
        }

        branch.sections.Add(spawnedSection);

        bool mirror = false;

        // Integer Random.Range(0, 100) yields 0 to 99, so 51 to 99 set mirror, 49 chances in 100.
        if (section.isMirrorable)
        {
            float randomValue = UnityEngine.Random.Range(0, 100);

            if (randomValue > 50f)
            {
                mirror = true;
            }
        }

        StartCoroutine(SpawnGameplay(spawnedSection, mirror));

        if (SpawnSection != null)
        {
            SpawnSection(section);
        }
    }

    private System.Collections.IEnumerator SpawnGameplay(LevelInstance instance, bool mirror)
    {
        yield return new WaitForSeconds(THRESHOLD);

        GPISectionManager.SpawnSection(instance);
    }

    #endregion

    #region Branching Manager
    /// <summary>
    /// Raises every group and section in the available difficulties by its WeightGain, capped at
    /// MaxWeight, except the section and group just spawned; float.MinValue sets no floor. Example:
    /// with weight 3, reduction 2, gain 0.5 and max 3, a picked section drops to 1 and regains 0.5
    /// on each later spawn that reaches it. A weight at or below 0 is excluded from picks until
    /// gains lift it.
    /// </summary>
    private void IncreaseWeigth(LevelSection spawnedSection)
    {
        // During a refill, this is the same difficulty set the section was just picked from.
        List<LevelDifficulty> difficulties = GetAvailableDifficulties(container);
        
        for (int d = 0; d < difficulties.Count; d++)
        {
            LevelDifficulty difficulty = difficulties[d];
            List<LevelGroup> groups = difficulty.Groups;

            for (int g = 0; g < groups.Count; g++)
            {
                LevelGroup group = groups[g];

                if (spawnedSection.Group != group)
                {

                    group.Weight = Mathf.Clamp(group.Weight + group.WeightGain, float.MinValue, group.MaxWeight);

                }

                List<LevelSection> sections = group.Sections;

                for (int s = 0; s < sections.Count; s++)
                {
                    LevelSection section = sections[s];

                    if (spawnedSection != section)
                    {
                        section.Weight = Mathf.Clamp(section.Weight + section.WeightGain, float.MinValue, section.MaxWeight);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Gives each path of a branching piece its own branch, whose first entry reuses the piece's
    /// data and GameObject with that path; RefreshBranch fills each branch from there.
    /// </summary>
    private void CreateBranches(LevelBrancher brancher, LevelInstance spawn)
    {
        if (brancher.leftPath != null)
        {
            brancher.leftBranch = new LevelBranch(LevelBranch.BranchType.Left);
            brancher.leftBranch.sections.Add(new LevelInstance(spawn.data, brancher.leftPath, spawn.gameObject, null));
        }

        if (brancher.middlePath != null)
        {
            brancher.middleBranch = new LevelBranch(LevelBranch.BranchType.Middle);
            brancher.middleBranch.sections.Add(new LevelInstance(spawn.data, brancher.middlePath, spawn.gameObject, null));
        }

        if (brancher.rightPath != null)
        {
            brancher.rightBranch = new LevelBranch(LevelBranch.BranchType.Right);
            brancher.rightBranch.sections.Add(new LevelInstance(spawn.data, brancher.rightPath, spawn.gameObject, null));
        }
    }
    #endregion

    #region Check Methods
    /// <summary>
    /// While the first or last flag is set, non-ignored difficulties flagged for it are used, and
    /// the two lists can combine. If that yields none, it uses difficulties whose
    /// StartSpawn-to-StopSpawn window includes spawnCount: with a window of 0 to 30, spawn 12
    /// qualifies and spawn 31 does not.
    /// </summary>
    private List<LevelDifficulty> GetAvailableDifficulties(GeneratorContainer container)
    {
        List<LevelDifficulty> availables = new List<LevelDifficulty>();

        if (firstSpawn)
        {
            for (int i = 0; i < container.LevelDifficulties.Count; i++)
            {
                if (!container.LevelDifficulties[i].Ignore && container.LevelDifficulties[i].firstSpawn)
                {
                    availables.Add(container.LevelDifficulties[i]);
                }
            }
        }

        if (lastSpawn)
        {
            for (int i = 0; i < container.LevelDifficulties.Count; i++)
            {
                if (!container.LevelDifficulties[i].Ignore && container.LevelDifficulties[i].lastSpawn)
                {
                    availables.Add(container.LevelDifficulties[i]);
                }
            }
        }

        if (availables.Count == 0)
        {
            for (int i = 0; i < container.LevelDifficulties.Count; i++)
            {
                if (!container.LevelDifficulties[i].Ignore && container.LevelDifficulties[i].StartSpawn <= spawnCount && container.LevelDifficulties[i].StopSpawn >= spawnCount)
                {
                    availables.Add(container.LevelDifficulties[i]);
                }
            }
        }

        return availables;
    }

    private List<LevelGroup> GetValidGroups(List<LevelDifficulty> difficulties)
    {
        List<LevelGroup> group = new List<LevelGroup>();

        for (int d = 0; d < difficulties.Count; d++)
        {
            List<LevelGroup> groups = difficulties[d].Groups;

            for (int g = 0; g < groups.Count; g++)
            {
                LevelGroup current = groups[g];

                if (current.Weight > 0f)
                {
                    group.Add(current);
                }
            }
        }

        return group;
    }

    private List<LevelSection> GetValidSections(LevelGroup group)
    {
        List<LevelSection> pickedSections = new List<LevelSection>();

        for (int s = 0; s < group.Sections.Count; s++)
        {
            LevelSection section = group.Sections[s];

            if (section.Weight > 0f)
            {
                pickedSections.Add(section);
            }
        }

        return pickedSections;
    }

    private float GetTotalWeigth(List<LevelGroup> groups)
    {
        float total = 0f;

        for (int g = 0; g < groups.Count; g++)
        {
            if (groups[g].Weight > 0f)
            {
                total += groups[g].Weight;
            }
        }

        return total;
    }

    private float GetTotalWeigth(List<LevelSection> sections)
    {
        float total = 0f;

        for (int g = 0; g < sections.Count; g++)
        {
            if (sections[g].Weight > 0f)
            {
                total += sections[g].Weight;
            }
        }

        return total;
    }
    #endregion
}

#region Generator Structure
/// <summary>
/// A distance threshold and a 0-to-1 chance that IsNextPatternAdvanced uses before that distance.
/// </summary>
[System.Serializable]
[Expandable]
public class AdvancedSteps
{
    [Inspect]
    public float distance;
    [Inspect]
    [RangeValue(0f, 1f)]
    public float chance;
}

/// <summary>
/// One spawned piece on a route: its GameObject, the path followed on it, its source section data,
/// and its brancher if it branches. The pattern field is read for analytics in SwitchSection.
/// Sub-branch entries share their branching piece's GameObject.
/// </summary>
[Expandable]
public class LevelInstance
{
    [Inspect]
    public GameObject gameObject;
    [Inspect]
    public Path path;

    public LevelSection data;
    public LevelBrancher brancher;
    public GPIInstance pattern;

    public LevelInstance(LevelSection data, Path path, GameObject gameObject, LevelBrancher brancher)
    {
        this.data = data;
        this.path = path;
        this.gameObject = gameObject;
        this.brancher = brancher;
    }

    /// <summary>
    /// Destroys the object at once rather than after a delay, then recurses into any sub-branches.
    /// </summary>
    public void Destroy()
    {
        Object.Destroy(gameObject);

        if (brancher != null)
        {
            if (brancher.leftBranch != null)
            {
                brancher.leftBranch.Destroy();
            }

            if (brancher.middleBranch != null)
            {
                brancher.middleBranch.Destroy();
            }

            if (brancher.rightBranch != null)
            {
                brancher.rightBranch.Destroy();
            }
        }
    }
}

[Expandable]
public class LevelBranch
{
    public BranchType type;

    public List<LevelInstance> sections = new List<LevelInstance>();

    public LevelBranch(BranchType type)
    {
        this.type = type;
    }

    /// <summary>
    /// Destroys every piece but leaves the list filled.
    /// </summary>
    public void Destroy()
    {
        for (int i = 0; i < sections.Count; i++)
        {
            sections[i].Destroy();
        }
    }

    public enum BranchType
    {
        Left,
        Middle,
        Right
    }
}

/// <summary>
/// Containers eligible while this group is active. After maximumSpawnCount spawns, play moves to
/// the next group; for the tutorial group, the value is the container's run length.
/// </summary>
[System.Serializable]
[Expandable]
public class ContainerGroup
{
    [Inspect]
    public List<ContainerWrapper> Containers = new List<ContainerWrapper>();
    [Inspect]
    public int maximumSpawnCount = 100;
}

/// <summary>
/// Names a container asset under Resources/Generator, with a run-length range whose maximum is
/// excluded and a flag requiring the player to hold a projectile.
/// </summary>
[System.Serializable]
[Expandable]
public class ContainerWrapper
{
    [Inspect]
    public bool sport;
    [SerializeField]
    private string container = string.Empty;
    [Inspect]
    public int minimumSpawnLength = 10;
    [Inspect]
    public int maximumSpawnLength = 20;

    [Inspect, Restrict("GetContainers")]
    public string Container
    {
        get { return container; }
        set { container = value; }
    }

    /// <summary>
    /// Lists the .asset files in Assets/Resources/Generator by name up to the first dot, so
    /// Forest.asset gives Forest; the Restrict attribute offers these as choices for Container.
    /// </summary>
    public List<object> GetContainers()
    {
        List<object> containers = new List<object>();
        System.IO.DirectoryInfo info = new System.IO.DirectoryInfo(Application.dataPath + "/Resources/Generator/");

        if (!info.Exists)
        {
            return containers;
        }

        foreach (System.IO.FileInfo file in info.GetFiles())
        {
            if (file.Extension != ".asset")
            {
                continue;
            }

            containers.Add(file.Name.Split('.')[0]);
        }

        return containers;
    }

    /// <summary>
    /// Instantiates a copy of the named asset and logs the name of each loaded GameObject that has
    /// a null component entry. It names the copy after the wrapper, which GetAvailableWrapper
    /// relies on.
    /// </summary>
    public GeneratorContainer Load()
    {
        GeneratorContainer container = Object.Instantiate(Resources.Load("Generator/" + this.container)) as GeneratorContainer;

        Object[] allObjects = Resources.FindObjectsOfTypeAll(typeof(GameObject));
        for (int i = 0; i < allObjects.Length; i++)
        {
            Component[] components = (allObjects[i] as GameObject).GetComponentsInChildren(typeof(Component));

            for (int j = 0; j < components.Length; j++)
            {
                if (components[j] == null)
                {
                    UDebug.LogError(allObjects[i].name);
                }
            }
        }

        container.name = this.container;

        return container;
    }
}
#endregion
