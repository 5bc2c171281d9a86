/*
 * Holds the game's balance settings, content catalogs and starting population in one object.
 * Static fields load the two sprite sheets from Resources once and merge them into a sprite
 * dictionary keyed by name, which the instance's tile-sprite map then reads by key. Each instance
 * builds its own dictionaries of tools, resources, attributes, animals and settler title modifiers
 * from literal data. The constructor then uses those catalogs to roll random settlers and to fill
 * a weighted animal pool. C# runs every field initializer before the constructor body, so the
 * catalogs are ready when that code reads them.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Static fields are initialized in textual order, so spritesArr and sprites2Arr exist before
/// sprites merges them. The merge keys by sprite name, so a name found in both sheets makes
/// ToDictionary throw and the type fails to initialize. squareSprites looks up fixed tile names
/// with the indexer, so a name missing from both sheets throws KeyNotFoundException whenever a
/// GameData is built. Several tile types can share one sprite: Grain and Grass both map to
/// tile_grass. Statics are shared by every instance, while the dictionaries and lists below are
/// rebuilt for each new GameData.
/// </summary>
public class GameData {
	// Tunable game balance settings
	// liklihood of a square to have an animal 0-100
	public static int animalChance = 10;
	// max resources per square
	public static int maxResources = 10;
	// max settlers on the map
	public static int settlerSize = 10;
	// random starting settlers
	public static int randomSettlers = 10;
	// Starting HP
	public static int startingEnergy = 10;
	// size of play area
	public static int gameSize = 100;
	// max growth of resources
	public static float resourceGrowth = 1.1f;
	// Sprites
	private static Sprite[] spritesArr=Resources.LoadAll<Sprite>("Sprites/bigsprites");
	// B/c they had the dumb idea to have a second sprite resource bundle. ugh
	private static Sprite[] sprites2Arr=Resources.LoadAll<Sprite>("Sprites/cavefolk");
	// Combine the two resource bundles into one dictionary
	public static Dictionary<string,Sprite> sprites=Enumerable.Range(0, spritesArr.Length + sprites2Arr.Length).ToDictionary(x=>x < spritesArr.Length?spritesArr[x].name:sprites2Arr[x - spritesArr.Length].name, x=>
															x < spritesArr.Length?spritesArr[x]:sprites2Arr[x - spritesArr.Length]);
	// tools are objects that the used can create to give bonuses
	public Dictionary<string,Tool> tools=new Dictionary<string,Tool> {
		{ "spear",new Tool ("spear","Spear","Used in hunting",new Dictionary<string,int>() { { "Attack",3 },  }, new Dictionary<ResourceType,int> () { { ResourceType.Wood,1 }, { ResourceType.Stone,1 } },95) },
		{ "masterspear",new Tool ("masterspear","Master Spear","Crafted from the finest elements.",new Dictionary<string,int>() { { "Attack",5 },  }, new Dictionary<ResourceType,int> () { { ResourceType.Wood,30 }, { ResourceType.Stone,5 } },95) },
		{ "basket",new Tool ("basket","Basket","Used in gathering.",new Dictionary<string,int>() { { "Gather",2 }, }, new Dictionary<ResourceType,int> () { { ResourceType.Wood,1 }, { ResourceType.Reed,5 } },95) },
		{ "masterbasket",new Tool ("masterbasket","Master Basket","Gucci.",new Dictionary<string,int>() { { "Gather",4 }, }, new Dictionary<ResourceType,int> () { { ResourceType.Wood,3 }, { ResourceType.Reed,10 } },50) },
		{ "sharpstone",new Tool ("sharpstone","Sharp Stone","Gucci.",new Dictionary<string,int>() { { "Craft",1 },{ "Attack",1 }}, new Dictionary<ResourceType,int> () { { ResourceType.Stone,1 } },1) },	
		{ "woodenlog",new Tool ("woodlog","Wooden Log","Gucci.",new Dictionary<string,int>() { { "Attack",1 },}, new Dictionary<ResourceType,int> () { { ResourceType.Wood,1 } },1) },	
	};
	// Parameter dictionary for crafting
	// base resources your settlers find
	public Dictionary<string,Resource> resources=new Dictionary<string,Resource> {
		{ "nothing",new Resource ("nothing","/dev/null","Empty handed",ResourceType.Food,0)},
		// Water
		{ "riverwater",new Resource ("riverwater","River Water","Without you die",ResourceType.Water,95)},
		{ "poisonwater",new Resource ("poisonwater","Poisoned Water","Don't drink this",ResourceType.Water,-10)},

		//Tools and weapons
		// Stones
		{ "flint",new Resource ("flint","Flint","You can find them in rocky area. Used to make tools and weapons.",ResourceType.Stone,50)},
		{ "sharprock",new Resource ("sharprock","Sharp Rock","Don't cut yourself! Excellent for making tools and weapons.",ResourceType.Stone,80)},
		{ "obsidian",new Resource ("obsidian","Obsidian","Sparkle, Sparkle",ResourceType.Stone,100)},
		// Woods
		{ "woodchips",new Resource ("woodchips","Wood Chips","You can find them in foresty area. Used to make tools and weapons.",ResourceType.Wood,50)},
		{ "branch",new Resource ("branch","Tree Branch","Excellent work, this will make a fine tool or weapon.",ResourceType.Wood,75)},
		{ "trunk",new Resource ("trunk","Tree Trunk","Wood for DAYS!",ResourceType.Wood,100)},
		// Reeds for baskets
		{ "commonreed",new Resource ("commonreed","Common Reed","Found in wet areas. Used to make baskets",ResourceType.Reed,60)},
		{ "giantreed",new Resource ("giantreed","Giant Reed","You hit the mother-reeding jackpot",ResourceType.Reed,95)},

		// Food
		{ "berry",new Resource ("berry","Berries","High in CARBS.",ResourceType.Food,20)},
		{ "blueberry",new Resource ("blueberry","Blue Berries","Slightly better than your run of the grain-grinding apparatus berry",ResourceType.Food,30)},
		{ "acaiberry",new Resource ("acaiberry","Acai Berries","You don't really understand them, but they are delicious",ResourceType.Food,50)},
		{ "wholegrain",new Resource ("wholegrain","Whole Grains","You shouldn't be eating this",ResourceType.Food,20)},
		{ "rye",new Resource ("rye","Rye Grain","You should tRYE it!",ResourceType.Food,30)},
		{ "quinoa",new Resource ("quinoa","Quinoa","You feel slightly superior to your other grain friends",ResourceType.Food,50)},
		// Animal drop
		{ "squirrelmeat",new Resource ("squirrelmeat","Squirrel Meat","It's not great.",ResourceType.Food,50)},
		{ "fishmeat",new Resource ("fishmeat","Fish","The chicken of the sea.",ResourceType.Food,70)},
		{ "deermeat",new Resource ("deermeat","Deer Meat","Yummy!",ResourceType.Food,80)},
		{ "bearmeat",new Resource ("bearmeat","Bear Meat","A little gamey, but it gets the job done.",ResourceType.Food,60)},
		{ "mammothmeat",new Resource ("mammothmeat","Mammoth Meat","The Prime Rib of meats, well marbeled, succulent.",ResourceType.Food,100)},
		{ "grass",new Resource ("grass","Grass","You are starving, aren't you.",ResourceType.Food,1)},
	};
	// resource icons
	public Dictionary<ResourceType,Sprite> resourceSprites=new Dictionary<ResourceType,Sprite> {
		{ ResourceType.Water, Resources.Load("Sprites/water-icon", typeof(Sprite)) as Sprite },
		{ ResourceType.Stone, Resources.Load("Sprites/stone-icon", typeof(Sprite)) as Sprite },
		{ ResourceType.Wood, Resources.Load("Sprites/wood-icon", typeof(Sprite)) as Sprite },
		{ ResourceType.Reed, Resources.Load("Sprites/reed-icon", typeof(Sprite)) as Sprite },
		{ ResourceType.Food, Resources.Load("Sprites/food-icon", typeof(Sprite)) as Sprite }
	};
	// the attributes for each settler
	// baserStats is the starting point which values that can be added or subtracted on top of
	public Dictionary<string, Attribute> attributes = new Dictionary<string, Attribute>
	{
		{ "HP", new Attribute ("HP","Health Points","Don't let it go to 0!", Resources.Load("Sprites/hp-icon", typeof(Sprite)) as Sprite) },
		{ "Aggression", new Attribute ("AGG","Aggression","The higher the number, the more likely this animal is to attack you!", Resources.Load("Sprites/aggression-icon", typeof(Sprite)) as Sprite) },
		{ "Attack", new Attribute ("ATT","Attack","Only the mighty warriors have high attack.", Resources.Load("Sprites/attack-icon", typeof(Sprite)) as Sprite) },
		{ "Gather", new Attribute ("GAT","Gather","Increases your chance to crit on gathering!", Resources.Load("Sprites/gather-icon", typeof(Sprite)) as Sprite) },
		{ "Craft", new Attribute ("CRA","Craft","Increases your chance to crit on crafting!", Resources.Load("Sprites/craft-icon", typeof(Sprite)) as Sprite) }
	};

	// The animals on the field
	public Dictionary<string,Animal> animals=new Dictionary<string,Animal> {
		{ "squirrel", new Animal ("squirrel","Squirrel","Friendly creatures", Resources.Load("Animation/Animals/squirrel",typeof(RuntimeAnimatorController)) as RuntimeAnimatorController, new Dictionary<string,int> () { { "HP",1 },{ "Aggression",1 },{ "Attack",1 } }, 29, "squirrelmeat", 3) },
		{ "bear",new Animal ("bear", "Bear", "Not so frriendly",Resources.Load("Animation/Animals/bear",typeof(RuntimeAnimatorController)) as RuntimeAnimatorController, new Dictionary<string,int> () {  { "HP",3 }, { "Aggression",50 }, { "Attack",3 },  }, 10, "bearmeat", 20) },
		{ "deer",new Animal ("deer", "Deer", "Friendly creatures", Resources.Load("Animation/Animals/deer",typeof(RuntimeAnimatorController)) as RuntimeAnimatorController, new Dictionary<string,int> () {  { "HP",2 }, { "Aggression",5 }, { "Attack",2 },  }, 20, "deermeat", 15) },
		{ "mammoth",new Animal ("mammoth", "Mammoth", "Kill it", Resources.Load("Animation/Animals/mammoth",typeof(RuntimeAnimatorController)) as RuntimeAnimatorController, new Dictionary<string,int> () {  { "HP",100 }, { "Aggression",95 }, { "Attack",10 },  }, 1, "mammothmeat", 1000) },
		{ "fish",new Animal ("fish", "Fish", "They swim", Resources.Load("Animation/Animals/fish",typeof(RuntimeAnimatorController)) as RuntimeAnimatorController, new Dictionary<string,int> () {  { "HP",1 }, { "Aggression",0 },},0, "fishmeat", 3)},
	};
	/// <summary>
	/// Keyed by the same stat names used in the attributes catalog and in the animals' stat
	/// dictionaries, with each of the three stats given the same 0 to 5 range. The constructor
	/// below does not read these ranges.
	/// </summary>
	public Dictionary<string,VariableRange> animalAttributes=new Dictionary<string,VariableRange> {
		{ "HP", new VariableRange(0,5) },
		{ "Attack", new VariableRange(0,5) },
		{ "Aggression", new VariableRange(0,5) }
	};
	// The current settlers
	public List<Settler> settlers=new List<Settler>();

	// list of random settler names
	public List<string> settlerNames=new List<string>() { "Dune", "Porkins", "Legoww", "Tunk", "Beh", "Gurg", "Bleef", "Shale", "Garg", "Chert" };
	// default settler attributes
	public Dictionary<string,int> settlerBaseAttributes=new Dictionary<string,int> {
		{ "HP",startingEnergy },
		{ "Attack",2 },
		{ "Gather",1 },
		{ "Craft",1 }
	};
	// Modifiers that can appply to settlers
	public Dictionary<string,Dictionary<string,VariableRange>> settlerAttributes=new Dictionary<string,Dictionary<string,VariableRange>> {
		{ "", new Dictionary<string,VariableRange> {

			}
		},
		{ "The Strong", new Dictionary<string,VariableRange> {
				{ "HP",new VariableRange(1,3) },
				{ "Attack",new VariableRange(1,3) }
			}
		},
		{ "The Weak", new Dictionary<string,VariableRange> {
				{ "HP",new VariableRange(-2,0) },
				{ "Attack",new VariableRange(-1,0) }
			}
		},
		{ "The Crafty", new Dictionary<string,VariableRange> {
				{ "HP",new VariableRange(-1,1) },
				{ "Craft",new VariableRange(1,3) }
			}
		},
		{ "The Clumsy", new Dictionary<string,VariableRange> {
				{ "HP",new VariableRange(-1,1) },
				{ "Craft",new VariableRange(-2,-1) }
			}
		},
		{ "The Herbalist", new Dictionary<string,VariableRange> {
				{ "HP",new VariableRange(-1,1) },
				{ "Gather",new VariableRange(1,3) }
			}
		},
		{ "The Glutton", new Dictionary<string,VariableRange> {
				{ "HP",new VariableRange(-1,1) },
				{ "Gather",new VariableRange(-2,-1) }
			}
		},
		{ "The Hardy", new Dictionary<string,VariableRange> {
				{ "HP",new VariableRange(1,3) }
			}
		},
		{ "The Puny", new Dictionary<string,VariableRange> {
				{ "HP",new VariableRange(-2,-1) }
			}
		},
		{ "The Fighter", new Dictionary<string,VariableRange> {
				{ "Attack",new VariableRange(1,3) }
			}
		},
		{ "The Peaceful", new Dictionary<string,VariableRange> {
				{ "Attack",new VariableRange(-2,-1) }
			}
		},
		{ "The Wise", new Dictionary<string,VariableRange> {
				{ "Craft",new VariableRange(1,3) },
				{ "Gather",new VariableRange(1,3) }
			}
		},
		{ "The Tireless", new Dictionary<string,VariableRange> {
				{ "Craft",new VariableRange(1,3) },
				{ "HP",new VariableRange(1,3) }
			}
		},
		{ "The Skilled", new Dictionary<string,VariableRange> {
				{ "Craft",new VariableRange(1,3) },
				{ "Attack",new VariableRange(1,3) }
			}
		},
		{ "The Ranger", new Dictionary<string,VariableRange> {
				{ "Gather",new VariableRange(1,3) },
				{ "HP",new VariableRange(1,3) }
			}
		}

	};
	// Animations for settlers
	public List<RuntimeAnimatorController> settlerAnimator=new List<RuntimeAnimatorController> {
		Resources.Load("Animation/Settlers/settler1",typeof(RuntimeAnimatorController)) as RuntimeAnimatorController,
		Resources.Load("Animation/Settlers/settler2",typeof(RuntimeAnimatorController)) as RuntimeAnimatorController
	};
	// sprite for each square
	public Dictionary<SquareType,Sprite> squareSprites=new Dictionary<SquareType,Sprite> {
		{ SquareType.Berry, sprites["tile_berry"] },
		{ SquareType.Camp, sprites["tile_camp"] },
		{ SquareType.Grain,sprites["tile_grass"] },
		{ SquareType.Grass,sprites["tile_grass"] },
		{ SquareType.Stone,sprites["tile_stone"] },
		{ SquareType.Tree,sprites["tile_tree"] },
		{ SquareType.Water,sprites["tile_water"] }
	};
	// resource drops per square
	public static Dictionary<SquareType,List<string>> foodsPerSquare=new Dictionary<SquareType,List<string>> {
		{ SquareType.Berry,new List<string>(){ "berry","blueberry","acaiberry" } },
		{ SquareType.Grain,new List<string>(){ "wholegrain","rye","quinoa" } },
		{ SquareType.Grass,new List<string>(){ "squirrelmeat","deermeat","bearmeat","mammothmeat" } },
		{ SquareType.Water,new List<string> { "fishmeat" } },
	};
	// animal spawn objects
	public List<Animal> animalPool=new List<Animal>();
	// has the first-time load run?
	public bool loaded=false;

	/// <summary>
	/// Runs after every field initializer, so settlerAttributes, settlerNames, settlerAnimator and
	/// animals are already filled when it reads them. Every random choice here comes from
	/// UnityEngine.Random, so seeding it beforehand makes the rolled population repeatable. Calling
	/// the constructor again builds a separate instance with its own settlers and pool, because
	/// those lists are instance fields.
	/// </summary>
	public GameData() {
		// Random settlers
		if(!loaded) {
			// Counts from 1 through randomSettlers inclusive, so with the default of 10 it makes
			// ten settlers with ids Settler1 to Settler10. A value of zero or less makes no
			// settlers and leaves the list empty.
			for(int i = 1;i <= randomSettlers;i++) {
				// UnityEngine.Random.Range with int arguments excludes the upper bound, so the
				// index runs from 0 to Count - 1 over the 15 titles, taken in the dictionary's
				// enumeration order. Each title is equally likely. The empty-string title carries
				// no modifier ranges at all.
				KeyValuePair<string,Dictionary<string,VariableRange>> attribs = settlerAttributes.ElementAt(UnityEngine.Random.Range(0,settlerAttributes.Count));
				// The name and animator are drawn independently for each settler, so two settlers
				// can share one of the ten names in settlerNames. The same settlerBaseAttributes
				// dictionary instance is passed to every settler. The chosen title's ranges are
				// handed to Util.AttributeUtil.RandomToAttribute, and its result becomes the last
				// argument.
				settlers.Add(new Settler("Settler"+i,settlerNames[UnityEngine.Random.Range(0,settlerNames.Count)],attribs.Key,settlerAnimator[UnityEngine.Random.Range(0,settlerAnimator.Count)],settlerBaseAttributes,Util.AttributeUtil.RandomToAttribute(attribs.Value))
				);
			}
			// generate our pool of animals from the ratios of all included animals
			foreach(KeyValuePair<string,Animal> animal in animals) {
				// Each animal is added spawnRatio times, so its share of the pool is its ratio
				// divided by the sum of all ratios. A ratio of 3 gives three entries, and a ratio
				// of zero or less adds none, which leaves that animal out of the pool.
				for(int i = 0;i < animal.Value.spawnRatio;i++) {
					animalPool.Add(animal.Value);
				}
			}
		}
		// Set after generation so the flag reports that this instance's settlers and animal pool
		// have been filled.
		loaded=true;
	}

}
