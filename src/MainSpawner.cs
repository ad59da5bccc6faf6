/*
 * In the editor outside play mode it only renames its object after the enemy type; at runtime
 * Start looks up the type's info and, if spawnOnStart is set, calls Spawn. Spawn instantiates the
 * type's prefab and makes it a unit: it builds the man, routes it through mob setup for mob types,
 * copies team, facing and items, adds any missing colliders and child objects, and sets home and
 * position. It then applies the optional physics and extra-option components found on this
 * spawner. Other code reads the result through Spawned.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MainSpawner : SpawnsUnit {
    public EnemyType enemyType;
    /// <summary>
    /// Assigned only in play-mode Start, so Spawn needs Start to have run first.
    /// </summary>
    private EnemyTypeInfo eti;

    public int team = 1;

    public bool spawnOnStart = true;

    public bool facingUp;

    public bool facingLeft;

    public string [] items;

    private unit spawned;

    public override unit Spawned() {
        return spawned;
    }

    // Use this for initialization
    void Start() {
        if (Application.isEditor && !Application.isPlaying) {
            gameObject.name = enemyType.ToString() + " Spawner";
            return;
        }
        eti = EnemyTypeInfo.GetInfo(enemyType);

        if (spawnOnStart) {
            Spawn();
        }
    }

    public void Spawn() {
        //Spawn object
        GameObject go = Instantiate(eti.gameObject, transform.position, Quaternion.identity);
        go.layer = LayerMask.NameToLayer("unit");
        //Add unit stuff.

        spawned = go.AddComponent<unit>();

        spawned.drawer = go.AddComponent<unitDrawer>();

        //Adding man stuff
        man myMan = eti.MakeMan(-1);


        // A mob name longer than one character marks a mob; an empty or one-letter name gives a
        // plain unit.
        spawned.mob = eti.mobName.Length > 1;

        spawned.extraHtagHeight = myMan.extraHeight;

        if (spawned.mob) {
            //Mob stuff
            spawned.mobStats = new mobStat(myMan);
            mobStat re = spawned.mobStats;
            re.name = eti.mobName;
            re.firstName = eti.myType.ToString();
            mobTools.SetMob(spawned, re);
            // After SetMob the man is read back from the unit, so the items below go to that man
            // and it is what gets stored.
            myMan = spawned.repMan;
        }
        spawned.repMan = myMan;

        spawned.team = team;
        spawned.facingLeft = facingLeft;
        spawned.facingUp = facingUp;

        foreach (string ss in items) {
            myMan.GiveItem(getBattleEquipable.GetBattleEquipable(ss));
        }

        RepairObjectToUnit(spawned);

        spawned.SetHome(transform.position, 0);


        spawned.truePos = transform.position;

        //More physics stuff
        MainSpawnerPhysics msp = GetComponent<MainSpawnerPhysics>();

        // Both components are optional; when absent, the unit keeps whatever height, knock-up and
        // knock-back it already had.
        if (msp != null) {
            spawned.initialHeight = msp.height;
            spawned.initialStatusKnockUp = msp.knockUp;
            spawned.initialStatusVelocity = msp.knockBack;
        }
        MainSpawnerAdditionalOptions msao = GetComponent<MainSpawnerAdditionalOptions>();
        if (msao != null) {
            msao.ApplyTo(spawned);
        }
    }

    // Update is called once per frame
    [ExecuteInEditMode]
    void Update() {
        // Keeps the object's name in step with enemyType while editing.
        if (Application.isEditor && !Application.isPlaying) {
            gameObject.name = enemyType.ToString() + " Spawner";
            return;
        }
    }

    /// <summary>
    /// Adds only what the prefab lacks: a trigger collider on the root, plus child objects named
    /// unitSelector (a larger click area with a non-wobbling menuButton) and hitbox, each on its
    /// own layer. Existing colliders or children with those names are left as they are; only the
    /// root's layer is always reset.
    /// </summary>
    void RepairObjectToUnit(unit u) {
        u.gameObject.layer = LayerMask.NameToLayer("unit");

        BoxCollider2D bc = u.GetComponent<BoxCollider2D>();
        if(bc == null) {
            bc = u.gameObject.AddComponent<BoxCollider2D>();
            bc.offset = new Vector2(0, 1);
            bc.size = new Vector2(4, 4);
            bc.isTrigger = true;
        }
        

        Transform t = u.transform.Find("unitSelector");
        if (t == null) {
            t = new GameObject("unitSelector").transform;
            t.parent = u.transform;
            t.localPosition = Vector3.zero;

            bc = t.gameObject.AddComponent<BoxCollider2D>();
            bc.offset = new Vector2(0, 7);
            bc.size = new Vector2(24, 24);
            bc.isTrigger = true;

            bc.gameObject.layer = LayerMask.NameToLayer("unitSelector");

            t.gameObject.AddComponent<menuButton>().wobble = false;
        }

        t = u.transform.Find("hitbox");
        if (t == null) {
            t = new GameObject("hitbox").transform;
            t.parent = u.transform;
            t.localPosition = Vector3.zero;
            bc = t.gameObject.AddComponent<BoxCollider2D>();
            bc.offset = new Vector2(0, 6);
            bc.size = new Vector2(10, 18);
            bc.isTrigger = true;

            bc.gameObject.layer = LayerMask.NameToLayer("hitbox");
        }
    }
}
