/*
 * Places the scene's "Obstacle"-tagged objects before each shot and parks unused ones off the
 * rink. Start caches the network state, the puck, the puck's starting position, the net and a
 * name-sorted obstacle list. Generate either copies a shared position set onto that list by index
 * when connected, or otherwise places each obstacle at random around the net and puck start
 * according to its name. Both Hide overloads park objects at x and z of -300, which is the value
 * ActiveObstacles uses to tell parked obstacles from live ones. RefreshObstacles must run after
 * obstacles are added or removed, or the other methods keep using the old list.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class ObstacleControl : MonoBehaviour
{
    /// <summary>
    /// Kept sorted by name, so the networked branch of Generate can pair the obstacle at index i
    /// with position i of the chosen set.
    /// </summary>
    private UnityScript.Lang.Array obstacles;

    private float horizontalVariability = 5;

    /// <summary>
    /// Captured once in Start, so offline placement is always relative to where the puck started,
    /// not to where it is now.
    /// </summary>
    private Vector3 puckPosn;

    private Transform net;

    private PuckControl puck;

    private NetworkInfo networkInfo;

    public virtual void Start()
    {
        networkInfo =
            (NetworkInfo) GameObject.Find("NetworkInfo").GetComponent(typeof(NetworkInfo));
        puck =
            (PuckControl) GameObject.FindGameObjectWithTag("Puck").GetComponent(typeof(PuckControl));
        puckPosn = puck.transform.position;
        net = GameObject.Find("Net").transform;
        obstacles = (UnityScript.Lang.Array) GameObject.FindGameObjectsWithTag("Obstacle");
        // Sorting by name gives an order that does not depend on what the tag search returns, so a
        // given index always means the same named obstacle.
        obstacles.Sort(
            ((Comparison<object>)
                delegate(object a, object b) { return ((GameObject) a).name.CompareTo(((GameObject) b).name); }));
    }

    /// <summary>
    /// Repeats the lookup and sort from Start but leaves the cached puck, net and network
    /// references as they were.
    /// </summary>
    public virtual void RefreshObstacles()
    {
        obstacles = (UnityScript.Lang.Array) GameObject.FindGameObjectsWithTag("Obstacle");
        obstacles.Sort(
            ((Comparison<object>)
                delegate(object a, object b) { return ((GameObject) a).name.CompareTo(((GameObject) b).name); }));
    }

    public virtual void Generate()
    {
        if (networkInfo.connected)
        {
            // The set is picked by shotCount modulo the number of sets: with 3 sets, shot 4 uses
            // set 1 and shot 3 wraps back to set 0. Each set needs at least as many entries as
            // there are obstacles, because entry i is read for every obstacle.
            UnityScript.Lang.Array currentObstacles =
                (UnityScript.Lang.Array)
                    RuntimeServices.Coerce(
                        networkInfo.obstaclePosns[
                            networkInfo.shotCount % networkInfo.obstaclePosns.length],
                        typeof(UnityScript.Lang.Array));
            for (int i = 0; i < obstacles.length; i++)
            {
                GameObject obstacle =
                    (GameObject) RuntimeServices.Coerce(obstacles[i], typeof(GameObject));
                obstacle.transform.position = (Vector3) currentObstacles[i];
                MoveGoalie moveGoalie =
                    (MoveGoalie) obstacle.GetComponent(typeof(MoveGoalie));
                // Only obstacles that carry a MoveGoalie get the start flag; a missing component
                // tests false.
                if (moveGoalie)
                {
                    moveGoalie.start = true;
                }
            }
            Debug.Log("End success");
        }
        else
        {
            foreach (GameObject o in obstacles)
            {
                // Skips entries whose objects have been destroyed since the list was built.
                if (o != null)
                {
                    // Midpoint in x between puck start and net: puck at 0 and net at 10 give 5.
                    // Only the Buoy and Snowman cases use it.
                    float x = (puckPosn.x + net.position.x) / 2;
                    string name = o.name;
                    if (name == "BabeA")
                    {
                        // position is a struct returned by copy, so each axis is changed on a
                        // local and written back before the next axis is read.
                        Vector3 posn = o.transform.position;
                        posn.x = net.position.x;
                        o.transform.position = posn;
                        posn = o.transform.position;
                        // BabeA sits on the net's x, between 15 and 5 units below the net's z. It
                        // is never hidden at random, only when its BabeControl is off.
                        posn.z = UnityEngine.Random.Range(net.position.z - 15, net.position.z - 5);
                        o.transform.position = posn;
                        if (((BabeControl) o.GetComponent(typeof(BabeControl))).off)
                        {
                            Hide(o);
                        }
                    }
                    else if (name == "BabeB")
                    {
                        Vector3 posn = o.transform.position;
                        posn.x = net.position.x;
                        o.transform.position = posn;
                        posn = o.transform.position;
                        // BabeB also sits on the net's x, but between 10 and 20 units past the
                        // puck's starting z.
                        posn.z = UnityEngine.Random.Range(puckPosn.z + 10, puckPosn.z + 20);
                        o.transform.position = posn;
                        if (((BabeControl) o.GetComponent(typeof(BabeControl))).off)
                        {
                            Hide(o);
                        }
                    }
                    else if (name == "SnowHill")
                    {
                        Vector3 posn = o.transform.position;
                        posn.x = net.position.x + UnityEngine.Random.Range(-0.2f, 0.2f);
                        o.transform.position = posn;
                        posn = o.transform.position;
                        posn.z = UnityEngine.Random.Range(net.position.z - 0.5f, net.position.z - 1);
                        o.transform.position = posn;
                        // Integer Random.Range excludes the upper bound, so 0..4 keeps the hill
                        // only on 0, a 1 in 5 chance. With a custom puck, chance plays no part and
                        // the hill is hidden only when its y is below 0.
                        if ((UnityEngine.Random.Range(0, 5) != 0 && !puck.custom)
                            || (puck.custom && !(o.transform.position.y >= 0)))
                        {
                            Hide(o);
                        }
                    }
                    else if (name == "GoalieA")
                    {
                        Vector3 posn = o.transform.position;
                        // GoalieA goes 0.5 to 1 unit to the positive-x side of the net, kept 1
                        // time in 3.
                        posn.x = net.position.x + UnityEngine.Random.Range(0.5f, 1);
                        o.transform.position = posn;
                        posn = o.transform.position;
                        posn.z = UnityEngine.Random.Range(net.position.z - 1, net.position.z - 2);
                        o.transform.position = posn;
                        if ((UnityEngine.Random.Range(0, 3) != 0 && !puck.custom)
                            || (puck.custom && !(o.transform.position.y >= 0)))
                        {
                            Hide(o);
                        }
                        // The goalie is started even when it was just hidden.
                        MoveGoalie goalieMove = (MoveGoalie) o.GetComponent(typeof(MoveGoalie));
                        if (goalieMove)
                        {
                            goalieMove.start = true;
                        }
                    }
                    else if (name == "GoalieB")
                    {
                        Vector3 posn = o.transform.position;
                        // GoalieB mirrors GoalieA on the negative-x side, 3 to 5 units below the
                        // net's z, kept 1 time in 2.
                        posn.x = net.position.x + UnityEngine.Random.Range(-1, -0.5f);
                        o.transform.position = posn;
                        posn = o.transform.position;
                        posn.z = UnityEngine.Random.Range(net.position.z - 3, net.position.z - 5);
                        o.transform.position = posn;
                        if ((UnityEngine.Random.Range(0, 2) != 0 && !puck.custom)
                            || (puck.custom && !(o.transform.position.y >= 0)))
                        {
                            Hide(o);
                        }
                        MoveGoalie goalieMove = (MoveGoalie) o.GetComponent(typeof(MoveGoalie));
                        if (goalieMove)
                        {
                            goalieMove.start = true;
                        }
                    }
                    else if (name == "Buoy")
                    {
                        Vector3 posn = o.transform.position;
                        // Random.Range(0,2) on ints yields 0 or 1, so the midpoint is nudged by at
                        // most one unit toward the net's x. With puck at 0 and net at 10, x is 5
                        // or 6.
                        posn.x = x + (x >= net.position.x ? -UnityEngine.Random.Range(0,2) : UnityEngine.Random.Range(0,2));
                        o.transform.position = posn;
                        posn = o.transform.position;
                        // The buoy lies between 20 units past the puck's start and 20 units short
                        // of the net in z, kept 1 time in 4.
                        posn.z = UnityEngine.Random.Range(puckPosn.z + 20, net.position.z - 20);
                        o.transform.position = posn;
                        if ((UnityEngine.Random.Range(0, 4) != 0 && !puck.custom)
                            || (puck.custom && !(o.transform.position.y >= 0)))
                        {
                            Hide(o);
                        }
                    }
                    else if (name == "SnowmanA")
                    {
                        Vector3 posn = o.transform.position;
                        posn.x = x + (x >= net.position.x ? -UnityEngine.Random.Range(0, 2) : UnityEngine.Random.Range(0, 2));
                        o.transform.position = posn;
                        posn = o.transform.position;
                        // SnowmanA lies 10 to 15 units past the puck's starting z, kept 1 time in
                        // 3.
                        posn.z = UnityEngine.Random.Range(puckPosn.z + 10, puckPosn.z + 15);
                        o.transform.position = posn;
                        if ((UnityEngine.Random.Range(0, 3) != 0 && !puck.custom)
                            || (puck.custom && !(o.transform.position.y >= 0)))
                        {
                            Hide(o);
                        }
                    }
                    else if (name == "SnowmanB")
                    {
                        Vector3 posn = o.transform.position;
                        posn.x = x + (x >= net.position.x ? -UnityEngine.Random.Range(0, 2) : UnityEngine.Random.Range(0, 2));
                        o.transform.position = posn;
                        posn = o.transform.position;
                        posn.z = UnityEngine.Random.Range(puckPosn.z + 16, puckPosn.z + 20);
                        o.transform.position = posn;
                        // This is the inverse of the other cases' hide test: continue keeps the
                        // snowman on a 1 in 2 roll, or with a custom puck when y is at least 0. In
                        // every other case it falls through to Hide.
                        if ((UnityEngine.Random.Range(0, 2) == 0 || puck.custom)
                            && (!puck.custom || o.transform.position.y >= 0))
                        {
                            continue;
                        }
                        Hide(o);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only x and z move, so y is preserved. An x of exactly -300 is what ActiveObstacles treats as
    /// parked.
    /// </summary>
    public virtual void Hide(GameObject o)
    {
        Vector3 posn = o.transform.position;
        posn.x = -300;
        o.transform.position = posn;
        posn = o.transform.position;
        posn.z = -300;
        o.transform.position = posn;
    }

    /// <summary>
    /// Goalies reach the same parking spot through a TweenPosition of negligible duration, while
    /// everything else is set directly. Unlike the generate loop, there is no null check here.
    /// </summary>
    public virtual void Hide()
    {
        foreach (GameObject o in obstacles)
        {
            if (o.name.Contains("Goalie"))
            {
                TweenPosition.Begin(o, 0.0000000001f, new Vector3(-300, o.transform.position.y, -300));
            }
            else
            {
                Vector3 posn = o.transform.position;
                posn.x = -300;
                o.transform.position = posn;
                posn = o.transform.position;
                posn.z = -300;
                o.transform.position = posn;
            }
        }
    }

    public virtual int ActiveObstacles()
    {
        int count = 0;
        foreach (GameObject o in obstacles)
        {
            // Exact float comparison matches because -300 is assigned, not computed. A goalie
            // counts as active until its tween has moved it.
            if (o.transform.position.x != -300)
            {
                count++;
            }
        }
        return count;
    }
}
