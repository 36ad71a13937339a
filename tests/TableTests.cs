/*
 * Opens the host's scene 2, drives it with clicks or simulated time, and checks positions and
 * rotations of objects found by name in Engine.objects. One test covers card stacking and where
 * clicked cards go; the other covers the wanderer's random destination and movement.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The 3D table through the host's scene 2: clicks go through GameEngine's own raycast.
public class TableTests {
	/// <summary>
	/// Picks the last object with that name; Last throws if none exists.
	/// </summary>
	static Vector3 at(string name) { return Engine.objects.Last(o => o.name==name).transform.position; }

	[Fact]
	public void DrawCardsStacksPlaycardsOnThePileAndClickedPlaycardsGoToTheNextSpot() {
		Host.Open(2);
		Host.Click("DrawCards");
		Host.Click("DrawCards");
		var cards=Engine.objects.Where(o => o.name=="playcard").ToArray();
		Assert.Equal(2, cards.Length);
		// Each drawn card sits 0.001 above the one before, compared to five decimals.
		Assert.Equal(0.001f, cards[1].transform.position.y-cards[0].transform.position.y, 5);
		Assert.Equal(at("Spot10").x, cards[0].transform.position.x);
		// This click moves the later-drawn card, cards[1], to Spot0; the next moves cards[0] to
		// Spot1.
		Host.Click("playcard");
		Assert.Equal(at("Spot0"), cards[1].transform.position);
		Host.Click("playcard");
		Assert.Equal(at("Spot1"), cards[0].transform.position);
	}

	[Fact]
	public void TheWandererWalksTowardARandomPointInRangeAndTurnsToFaceIt() {
		RandomMove wanderer;
		// Reopens the scene until the wanderer starts more than 1 unit from its destination, so
		// three seconds of progress is measurable.
		do{
			Host.Open(2);
			wanderer=Engine.objects.Last(o => o.name=="Wanderer").GetComponent<RandomMove>();
		}while(Vector3.Distance(wanderer.transform.position, wanderer.destination)<=1);
		var offset=wanderer.destination-wanderer.original;
		Assert.True(System.Math.Abs(offset.x)<=20 && System.Math.Abs(offset.z)<=20);
		var direction=offset.normalized;
		float distance=Vector3.Distance(wanderer.transform.position, wanderer.destination);
		float facing=Vector3.Dot(wanderer.transform.rotation*new Vector3(0, 0, 1), direction);
		Host.Run(3);
		Assert.True(Vector3.Distance(wanderer.transform.position, wanderer.destination)<distance-0.25f);
		// Facing must improve and exceed 0.5, within 60 degrees of the direction.
		Assert.True(Vector3.Dot(wanderer.transform.rotation*new Vector3(0, 0, 1), direction)>System.Math.Max(facing, 0.5f));
	}
}
