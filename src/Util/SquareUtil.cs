/*
 * Builds a random wild square. It picks a terrain other than Camp, then a resource that fits that
 * terrain, then an amount, and by chance an animal. The terrain, resource, amount and animal draws
 * all go through RandomUtil's generator, so adding or reordering a draw changes every later one in
 * a seeded map.
 */
using System.Collections.Generic;
using System.Linq;

namespace Util {
	public static class SquareUtil {
		private static SquareType[] wildTypes = { SquareType.Berry, SquareType.Grain, SquareType.Grass, SquareType.Stone, SquareType.Tree, SquareType.Water };

		public static Square RandomSquare() {
			SquareType squareType = wildTypes[RandomUtil.GridRandomRange(0, wildTypes.Length)];
			Square square = new Square(squareType);

			Resource resource;
			switch (squareType) {
				case SquareType.Berry:
				case SquareType.Grain:
					List<string> foods = GameData.foodsPerSquare[squareType];
					resource = GameManager.data.resources[foods[RandomUtil.GridRandomRange(0, foods.Count)]];
					break;
				case SquareType.Tree:
					resource = RandomResource(ResourceType.Wood);
					break;
				case SquareType.Stone:
					resource = RandomResource(ResourceType.Stone);
					break;
				case SquareType.Water:
					// reeds are found in wet areas
					resource = RandomResource(ResourceType.Water, ResourceType.Reed);
					break;
				default:
					resource = GameManager.data.resources["grass"];
					break;
			}
			// The upper bound is exclusive, so the amount runs from 1 to maxResources inclusive;
			// with maxResources 5, Next(1, 6) gives 1 to 5.
			square.resource = new KeyValuePair<Resource, int>(resource, RandomUtil.GridRandomRange(1, GameData.maxResources + 1));

			// The draw gives 0 to 99, so an animalChance of 30 puts an animal on a square 30 times
			// in 100. This draw is taken on every square, whether or not an animal results.
			if (RandomUtil.GridRandomRange(0, 100) < GameData.animalChance) {
				square.animal = RandomAnimal(squareType);
			}

			return square;
		}

		public static Animal RandomAnimal(SquareType squareType) {
			List<Animal> pool = GameManager.data.animalPool;
			// Water squares always get fish and make no draw from the generator; other squares
			// draw one animal from the pool.
			Animal animal = squareType == SquareType.Water ? GameManager.data.animals["fish"] : pool[RandomUtil.GridRandomRange(0, pool.Count)];

			Animal copy = animal.ShallowCopy();
			// each animal gets attributes of its own
			copy.AddAttributes(GameManager.data.animalAttributes);
			return copy;
		}

		private static Resource RandomResource(params ResourceType[] resourceTypes) {
			List<Resource> resources = GameManager.data.resources.Values.Where(resource => resourceTypes.Contains(resource.resourceType)).ToList();
			return resources[RandomUtil.GridRandomRange(0, resources.Count)];
		}
	}
}
