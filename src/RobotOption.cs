/*
 * Adds and removes bot players on the alliance and rebel sides through five buttons. The per-side
 * buttons act only while the side's record count is below four (add) or above one (remove); AddAll
 * tops both sides up to four. AddRobot picks a random prototype for the side's camp, creates robot
 * data offline, spawns it through FightServer and posts a notice for that side.
 */
using System;
using System.Linq;
using UnityEngine;
using client.data;


public class RobotOption : MonoBehaviour {
	public GameObject addAlliance;
	public GameObject removeAlliance;
	public GameObject addRebel;
	public GameObject removeRebel;
	public GameObject addAll;
	public void Awake() {
		UIEventListener.Get(addAlliance.gameObject).onClick += AddAlliance;
		UIEventListener.Get(removeAlliance.gameObject).onClick += RemoveAlliance;
		UIEventListener.Get(addRebel.gameObject).onClick += AddRebel;
		UIEventListener.Get(removeRebel.gameObject).onClick += RemoveRebel;
		UIEventListener.Get(addAll.gameObject).onClick += AddAll;
	}
    void AddAlliance(GameObject go) {
        // Adds one bot only while the alliance has fewer than four records.
        if (VirtualServer.allianceRecords.Count < 4) {
            AddRobot(Sides.ALLIANCE);
        }
    }
    void RemoveAlliance(GameObject go) {
        // At least one alliance record is kept. The notice is shown only when FightServer actually
        // returns a removed record.
        if (VirtualServer.allianceRecords.Count > 1) {
            PlayerRecord record = FightServer.Instance.RemoveAnyTime(Sides.ALLIANCE);
            if (record != null) {
                Callboard.Show(381, record.name);
            }
        }
    }
    void AddRebel(GameObject go) {
        // Same four-record limit as the alliance side.
        if (VirtualServer.rebelRecords.Count < 4) {
            AddRobot(Sides.REBEL);
        }
    }
    void RemoveRebel(GameObject go) {
        // Keeps at least one rebel record and announces only an actual removal.
        if (VirtualServer.rebelRecords.Count > 1) {
            PlayerRecord record = FightServer.Instance.RemoveAnyTime(Sides.REBEL);
            if (record != null) {
                Callboard.Show(383, record.name);
            }
        }
    }
    void AddAll(GameObject go) {
        // Fills both teams up to four. With 2 allies and 4 rebels this adds 2 bots to the alliance
        // and none to the rebels; a count already above four gives a negative allianceMissing and adds
        // nothing.
        int allianceMissing = 4 - VirtualServer.allianceRecords.Count;
        for (int i = 0; i < allianceMissing; i++) {
            AddRobot(Sides.ALLIANCE);
        }
        int rebelMissing = 4 - VirtualServer.rebelRecords.Count;
        for (int j = 0; j < rebelMissing; j++) {
            AddRobot(Sides.REBEL);
        }
    }
    void AddRobot(int side) {
        // The side is converted to a camp before a prototype is chosen. Each of the three known
        // sides has its own notice id; any other side spawns without a notice.
        int prototype = OfflineAssist.RandomPrototype(client.Converter.Side2Camp(side));
        RobotData robot = OfflineData.AddRobot(prototype, side);
        FightServer.Instance.BornAnyTime(robot);
        switch (side) {
            case Sides.ALLIANCE:
                Callboard.Show(380, robot.name);
                break;
            case Sides.REBEL:
                Callboard.Show(382, robot.name);
                break;
            case Sides.UNKNOWN:
                Callboard.Show(384, robot.name);
                break;
            default:
                break;
        }
    }
}
