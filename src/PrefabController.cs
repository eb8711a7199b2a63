/*
 * Holds the prefabs, sprites, materials and Spine assets the game draws from, and spawns pickups
 * and effects. Most spawn methods instantiate a prefab at a position, start its movement, assign a
 * sprite by id, and count the spawn in DataManager's MatchData. Sprite lookups pick an array by
 * rank or part type and index it by id, so ids must be within the arrays assigned in the
 * Inspector.
 */
using UnityEngine;

public class PrefabController : MonoBehaviour
{
    public GameObject[] PrefabMainFightter;
    public GameObject[] PrefabTinyShip;
    public GameObject[] PrefabPowercore;
    public GameObject[] PrefabDrones;
    public GameObject CoinPrefab;
    public GameObject PowerUpPrefab;
    public GameObject ShipItemPrefab;
    public GameObject TinyItemPrefab;
    public GameObject DroneItemPrefab;
    public GameObject AuraItemPrefab;
    public GameObject RegenItemPrefab;
    public GameObject StunEffect;
    public GameObject StarEffectPrefab;
    public GameObject PowerUpEffect;
    public Sprite[] PowerCore;
    public Sprite[] PowerCore1;
    public Sprite[] PowerCore2;
    public Sprite[] SpriteDroneItem;
    public Sprite[] SpriteShipItem;
    public Sprite[] SpriteTinyShipItem;

    public Sprite[] SpritesCardCommon;
    public Sprite[] SpritesCardRare;
    public Sprite[] SpritesCardLegend;

    public Sprite[] SpritesVip;

    public Sprite SpriteStarYSmall;
    public Sprite SpriteStarBSmall;
    public Sprite SpriteBkgPartItem;
    public Sprite SpriteBkgPartItemLock;
    public Sprite[] SpriteCharacters;

    public Sprite[] SpriteAvatar;

    public Sprite[] QuestSprites;
    public Sprite[] IconBoosterSprites;
    public Sprite[] IconPrize;
    public Sprite[] IconPackage;
    public Sprite[] IconRewardBox;
    public Sprite[] BoxsSprite;

    public Sprite[] SpriteMainShipSkill;
    public Sprite SpriteMainShipSkillS;
    public Sprite SpriteMainShipSkillSS;

    public Sprite[] SpriteTinyShipSkill;
    public Sprite SpriteTinyShipSkillS;
    public Sprite SpriteTinyShipSkillSS;

    public Sprite[] SpritePowerCoreSkill;
    public Sprite SpritePowerCoreSkillS;
    public Sprite SpritePowerCoreSkillSS;

    public Spine.Unity.SkeletonDataAsset[] ShipsConstructAsset;
    public Spine.Unity.SkeletonDataAsset[] ShipsIngameAsset;
    public Spine.Unity.SkeletonDataAsset TinyAsset;


    public Material ScaleScaleMaterial;
    public Material NormalSpinMaterial;



    void Start()
    {
    }

    void Update()
    {

    }

    /// <summary>
    /// Splits value evenly over goldPiece coins scattered around position. With a value of 100 and
    /// 5 pieces, each coin is worth 20 and lands within 0.3 units of the position on each axis.
    /// </summary>
    public void CreateCoins(float value, Vector2 position, int goldPiece, PlayController playController)
    {
        for (var i = 0; i < goldPiece; i++)
        {
            var item = Instantiate(CoinPrefab, position, Quaternion.identity).GetComponent<ItemObject>();
            item.Value = value / goldPiece;
            // The scatter grows with the coin count, so larger piles spread further.
            float range = goldPiece*0.06f;
            item.OnStartMove(position + new Vector2(Random.Range(-range, range), Random.Range(-range, range)));
            // Each coin is registered in the play controller's item list.
            playController.ListItem.Add(item);
            
        }
        // The full value is counted once, even when goldPiece is 0 and no coin is spawned.
        DataManager.Instance.MatchData.AllCoin += value;
    }

    /// <summary>
    /// Counts every power-up in MatchData; when isMove is false, the item stays where it was
    /// created instead of starting its move.
    /// </summary>
    public ItemObject CreatePowerUp(Vector3 position, bool isMove = true)
    {
        DataManager.Instance.MatchData.AllPowerUp+=1;
        ItemObject item = Instantiate(PowerUpPrefab, position, Quaternion.identity).GetComponent<ItemObject>();
        
        if (isMove)
        {
            item.OnStartMove(position);
        }
        return item;
    }

    public ItemObject CreateShipItem(Vector3 position, int id)
    {

        ItemObject item = Instantiate(ShipItemPrefab, position, Quaternion.identity).GetComponent<ItemObject>();
        item.OnStartMove(position);
        // The id both picks the sprite and is stored on the item, so it must index SpriteShipItem.
        item.SpriteRenderer.sprite = SpriteShipItem[id];
        item.Id = id;
        return item;
    }

    public ItemObject CreateDroneItem(Vector3 position, int id)
    {
        ItemObject item = Instantiate(DroneItemPrefab, position, Quaternion.identity).GetComponent<ItemObject>();
        item.OnStartMove(position);

        // The id must index SpriteDroneItem and is also stored on the item.
        item.SpriteRenderer.sprite = SpriteDroneItem[id];
        item.Id = id;
        return item;
    }

    public ItemObject CreateTinyShipItem(Vector3 position, int id)
    {
        ItemObject item = Instantiate(TinyItemPrefab, position, Quaternion.identity).GetComponent<ItemObject>();
        // The id must index SpriteTinyShipItem and is also stored on the item.
        item.SpriteRenderer.sprite = SpriteTinyShipItem[id];

        item.OnStartMove(position);
        item.Id = id;
        return item;
    }

    /// <summary>
    /// Regen and aura items are counted in MatchData, but no start move is called for them here.
    /// </summary>
    public ItemObject CreateRegenItem(Vector3 position)
    {

        DataManager.Instance.MatchData.AllRegen += 1;

        return Instantiate(RegenItemPrefab, position, Quaternion.identity).GetComponent<ItemObject>();
    }

    public ItemObject CreateAuraItem(Vector3 position)
    {
        DataManager.Instance.MatchData.AllSuper += 1;

        return Instantiate(AuraItemPrefab, position, Quaternion.identity).GetComponent<ItemObject>();
    }

    public void StartPowupEffect(RectTransform rectTransform)
    {
        // The effect is parented under the dialog manager and started at the target's world
        // position.
        PowerUpEffect powerUpEffect = Instantiate(PowerUpEffect).GetComponent<PowerUpEffect>();
        powerUpEffect.transform.SetParent(GameController.DialogManager.transform);
        powerUpEffect.StartEffect(rectTransform.position);
    }

    public void StartStarEffect(RectTransform rectTransform, float delay)
    {
        // Works like the power-up effect, with the delay passed through to the star effect.
        StarEffect starEffect=Instantiate(StarEffectPrefab).GetComponent<StarEffect>();
        starEffect.transform.SetParent(GameController.DialogManager.transform);
        starEffect.StartEffect(rectTransform,delay);
    }

	public Sprite GetPowerCoreSprite(int rank, int id)
	{
		// Rank 0 and rank 1 have their own arrays; any other rank, including a negative one, uses
		// PowerCore2.
		if (rank == 0) {
			return PowerCore[id];		
		} else if (rank == 1) {
			return PowerCore1[id];		
		} else {
			return PowerCore2[id];		
		}
	}

    public Sprite GetSkillSprite(Part part, int skillId)
    {
        

        // Skill 0 uses a sprite indexed by part id, while skills 1 and 2 share one sprite per part
        // type.
        if (part.Type == (int)PartType.MAIN)
        {
            if (skillId == 0)
                return GameController.PrefabController.SpriteMainShipSkill[part.Id];
            if (skillId == 1)
                return GameController.PrefabController.SpriteMainShipSkillS;
            if (skillId == 2)
                return GameController.PrefabController.SpriteMainShipSkillSS;

        }
        if (part.Type == (int)PartType.SUB)
        {
            if (skillId == 0)
                return GameController.PrefabController.SpriteTinyShipSkill[part.Id];
            if (skillId == 1)
                return GameController.PrefabController.SpriteTinyShipSkillS;
            if (skillId == 2)
                return GameController.PrefabController.SpriteTinyShipSkillSS;
        }
        if (part.Type == (int)PartType.COREPOWER)
        {
            if (skillId == 0)
                return GameController.PrefabController.SpritePowerCoreSkill[part.Id];
            if (skillId == 1)
                return GameController.PrefabController.SpritePowerCoreSkillS;
            if (skillId == 2)
                return GameController.PrefabController.SpritePowerCoreSkillSS;
        }
        // Unmatched part types or skill ids fall back to the main ship S sprite.
        return GameController.PrefabController.SpriteMainShipSkillS;
    }
}
