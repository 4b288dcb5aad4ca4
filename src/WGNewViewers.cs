/*
 * Spawns a name label at a random spawn point under the widget's second child; the loop rerolls to
 * avoid the previous point only when there are more than two points.
 */
using UnityEngine;
using UnityEngine.UI;

public class WGNewViewers : MonoBehaviour
{

    private int backSpawnPoint;

    public GameObject newViewer;

    public void Show(string name)
    {
        int SpawnPoint;
        do
        {
            SpawnPoint = Random.Range(0, transform.GetChild(1).childCount);
        } while (SpawnPoint == backSpawnPoint && transform.GetChild(1).childCount > 2);
        backSpawnPoint = SpawnPoint;


        GameObject viewer = Instantiate(newViewer, transform.GetChild(1).GetChild(SpawnPoint).position, Quaternion.identity, transform.GetChild(1).GetChild(SpawnPoint));

        viewer.transform.GetChild(0).GetComponent<Text>().text = name;
    }

}
