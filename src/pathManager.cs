/*
 * Spawns fish. Start loads six prefabs and thirty paths under "Waypoint Manager"; then getFish
 * takes a prefab and a path from shuffled decks and instantiates fish on it. getInstance returns
 * null until Start finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class pathManager : MonoBehaviour {
    const int pathAmounts = 30;
    const int fishKinds = 6;

    /// <summary>
    /// Each deck holds a permutation of its indices in all slots but the last, which is the read
    /// cursor: 7 slots give prefabs 0–5, and 31 give paths 0–29.
    /// </summary>
    int[] modelIndexArray = new int[fishKinds + 1];
    int[] pathIndexArray = new int[pathAmounts + 1];
    GameObject[] prefabs = new GameObject[fishKinds];

    PathManager[] paths = new PathManager[pathAmounts];

    private static pathManager instance = null;

    public static pathManager getInstance() {
        return instance;
    }

    void Start() {
        prefabs[0] = (GameObject)Resources.Load("shayu");
        prefabs[1] = (GameObject)Resources.Load("denglongyu");
        prefabs[2] = (GameObject)Resources.Load("xiaohuangyu");
        prefabs[3] = (GameObject)Resources.Load("cheqiyu");
        prefabs[4] = (GameObject)Resources.Load("hetun");
        prefabs[5] = (GameObject)Resources.Load("jinqiangyu");

        Transform wayManager = GameObject.Find("Waypoint Manager").transform;

        for (int i = 0; i < pathAmounts; i++) {
            this.paths[i] = wayManager.Find("path" + (i + 1)).GetComponent<PathManager>();
        }

        initRandomArray(modelIndexArray);
        initRandomArray(pathIndexArray);

        instance = this;
    }

    void Update() {
    }

    public List<fishObject> getFish() {
        int prefabIndex = getRandomInt(modelIndexArray);
        int pathIndex = getRandomInt(pathIndexArray);

        int fishAmounts = 1;

        List<fishObject> retFishList = new List<fishObject>();

        // Prefabs 2, 3 and 5 come as 2 to 5 fish, since the int Range excludes 6.
        if (prefabIndex == 2 || prefabIndex == 3 || prefabIndex == 5) {
            fishAmounts = Random.Range(2, 6);
        }

        for (int i = 0; i < fishAmounts; i++) {
            GameObject fish = GameObject.Instantiate(prefabs[prefabIndex]);
            fish.transform.position = Vector3.left * 100;
            hoMove h = fish.GetComponent<hoMove>();
            h.pathContainer = paths[pathIndex];
            h.StopAtPoint = new float[h.pathContainer.waypoints.Length];
            // 0.2 × prefab × member index, so prefab 3 gives 0, 0.6, 1.2 and prefab 0 always 0.
            h.StopAtPoint[0] = 0.2f * prefabIndex * i;
            retFishList.Add(fish.GetComponent<fishObject>());
        }
        return retFishList;
    }

    /// <summary>
    /// Returns the entry at the cursor and advances it; after n draws the deck is reshuffled, so
    /// each index comes once per n.
    /// </summary>
    private int getRandomInt(int[] array) {
        if (array[array.Length - 1] == array.Length - 1) {
            initRandomArray(array);
        }
        return array[array[array.Length - 1]++];
    }

    /// <summary>
    /// Fisher–Yates shuffle where the dictionary stands in for swapped slots: pick a slot below
    /// size, output its value, then move the last slot's value into it. With n = 3 and picks 1, 1,
    /// 0, the result is 1, 2, 0.
    /// </summary>
    private void initRandomArray(int[] array) {
        Dictionary<int, int> keyValueMap = new Dictionary<int, int>();
        int size = array.Length - 1;
        for (int i = 0; i < array.Length - 1; i++) {
            int pick = Random.Range(0, 9999) % size;
            array[i] = keyValueMap.ContainsKey(pick) ? keyValueMap[pick] : pick;
            keyValueMap[pick] = keyValueMap.ContainsKey(size - 1) ? keyValueMap[size - 1] : (size - 1);
            size--;
        }
        array[array.Length - 1] = 0;
    }
}
