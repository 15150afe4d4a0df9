/*
 * Holds one lazily built instance of each game-data storage class and hands it out through a
 * property of the same name. Each property builds its storage on first read from the shared
 * database path, logs how many seconds the construction took, and caches the result. The cached
 * storage is kept until ResetDataStorage clears all the fields, so the next read builds it again.
 * CheckReadLogicData is a Unity coroutine that reads 27 of these properties in a fixed order to
 * force them to load up front, yielding a frame at five points and passing the fraction done to a
 * callback. Initialize builds the string storage ahead of the rest and raises EnableStringBag.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using PelbeLor.Library;

/// <summary>
/// 최초 게임시작시 각 테이블을 초기화 하는 부분입니다.
/// 초기화에 의존성이 없는 클래스들만 초기화 해주시면 됩니다.
/// 
/// </summary>
public class LogicDataManager : TMonoSingleton<LogicDataManager>
{
    /// <summary>
    /// Each storage field starts null, and the matching property tests that null to decide whether
    /// it must still construct the storage; ResetDataStorage puts every one of them back to null.
    /// </summary>
    private DungeonCreatureBatchDataStorage m_dungeonCreatureBatchDataStorage = null;
    private SceneDataStorage m_sceneDataStorage = null;
    private BattleStoryDataStorage m_battleStoryDataStorage = null;
    private MonsterDataStorage m_monsterDataStorage = null;
    private MonsterPosGroupDataStorage m_monsterPosGroupDataStorage = null;
    private MonsterGroupDataStorage m_monsterGroupDataStorage = null;
    private CharacterDataStorage m_characterDataStorage = null;
    private PetDataStorage m_petDataStorage = null;
    private PassiveGroupDataStorage m_passiveGroupDataStorage = null;
    private PassiveDataStorage m_passiveDataStorage = null;
    private GlobalValueDataStorage m_globalValueDataStorage = null;
    private TreasureDataStorage m_treasureDataStorage = null;
    private ReincarnationDataStorage m_reincarnationDataStorage = null;
    private BattleTotalListDataStorage m_battleTotalListDataStorage = null;
    private BattleTotalDataStorage m_battleTotalDataStorage = null;
    private RandomTableDataStorage m_randomTableDataStorage = null;
    private MissionDataStorage m_missionDataStorage = null;
    private StringBagStorage m_stringBagStorage = null;

    /// <summary>
    /// Public flag that both Initialize and the first build in the StringBagStorage getter set to
    /// true. ResetDataStorage does not touch it, so it stays true after a reset even though the
    /// string storage itself has been dropped.
    /// </summary>
    public bool EnableStringBag = false;

    /// <summary>
    /// Store-related storages; CheckReadLogicData loads all five back to back, with no frame pause
    /// between them.
    /// </summary>
    private StoreDataStorage m_storeDataStorage = null;
    private StoreSummonDataStorage m_storeSummonDataStorage = null;
    private StoreProductDataStorage m_storeProductDataStorage = null;
    private StorePackageDataStorage m_storePackageDataStorage = null;
    private StoreIAPDataStorage m_storeiapDataStorage = null;

    /// <summary>
    /// Of this group, LoadingTip through GameTip are loaded by CheckReadLogicData, while
    /// WordFilter, ContentsRank and PackageTable are built only when their property is first read.
    /// </summary>
    private LoadingTipDataStorage m_loadingTipDataStorage = null;
    private MailDataStorage m_mailDataStorage = null;
    private AttendanceDataStorage m_attendanceDataStorage = null;
    private TutorialDataStorage m_tutorialDataStorage = null;
    private GameserviceAchivementDataStorage m_achivementDataStorage = null;
    private GameTipDataStorage m_gameTipDataStorage = null;
    private WordFilterDataStorage m_wordFilterDataStorage = null;
    private ContentsRankDataStorage m_contentsRankDataStorage = null;
    private PackageTableDataStorage m_packageTableDataStorage = null;

    /// <summary>
    /// None of the storages from here down are read by CheckReadLogicData, so each one is
    /// constructed the first time its property is used.
    /// </summary>
    private BattleMonsterAttackDataStorage m_battleMonsterAttackDataStorage = null;
    private BattleMonsterAttackMonsterDataStorage m_battleMonsterAttackMonsterDataStorage = null;

    private PetWarBotDataStorage m_petWarBotDataStorage = null;

    private SymbolDamageDataStorage m_symbolDamageDataStorage = null;
    private BattleStoryRandomBoxDataStorage m_battleStoryRandomBoxDataStorage = null;
    private CharacterLevelDataStorage m_characterLevelDataStorage = null;
    
    private CollectionDataStorage m_collectionDataStorage = null;

    private EquipmentDataStorage m_equipmentDataStorage = null;

    private PetStatusDataStorage m_petStatusDataStorage = null;

    /// <summary>
    /// Argument passed to every storage constructor in the properties below, including
    /// StringBagStorage when it is rebuilt after a reset; Initialize does not use it.
    /// </summary>
    private string m_kDatabasePath = string.Empty;

    #region Public propertys.
    /// <summary>
    /// Every property here follows the same pattern. If the field is null, it constructs the
    /// storage from m_kDatabasePath, times the construction with DateTime.Now before and after,
    /// writes the elapsed seconds under the "uni" tag, and caches the result. Later reads return
    /// the same object without logging. This is the first storage CheckReadLogicData builds, after
    /// which progress reports 1/27, about 0.037.
    /// </summary>
    public DungeonCreatureBatchDataStorage DungeonCreatureBatchDataStorage 
    {
        get
        {
			if (m_dungeonCreatureBatchDataStorage == null)
			{
                // The start time is taken right before the constructor, so the logged span covers
                // only this storage's construction; a load taking 1.25 seconds is written as
                // "DungeonCreatureBatchDataStorage >>> 1.25".
                System.DateTime kStartDateTime = System.DateTime.Now;
				m_dungeonCreatureBatchDataStorage = new DungeonCreatureBatchDataStorage (m_kDatabasePath);
                // DateTime.Now has a coarse resolution, so a very quick construction can log zero
                // seconds.
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
				TextLogWriter.Write("uni", "DungeonCreatureBatchDataStorage >>> " + kTimespan.TotalSeconds);
			}
			return m_dungeonCreatureBatchDataStorage;
		}
    }
    /// <summary>
    /// Not read by CheckReadLogicData, so the scene storage is loaded by whichever read reaches it
    /// first, and that caller pays the construction time shown in the log.
    /// </summary>
    public SceneDataStorage SceneDataStorage
    {
        get
        {
			if (m_sceneDataStorage == null)
			{
                System.DateTime kStartDateTime = System.DateTime.Now;
				m_sceneDataStorage = new SceneDataStorage (m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
				TextLogWriter.Write("uni", "SceneDataStorage >>> " + kTimespan.TotalSeconds);
			}
            return m_sceneDataStorage; 
        }
    }
    /// <summary>
    /// Second in the coroutine's order; progress reads 2/27, about 0.074, once it is built.
    /// </summary>
    public BattleStoryDataStorage BattleStoryDataStorage
    {
        get
        {
			if (m_battleStoryDataStorage == null)
			{
                System.DateTime kStartDateTime = System.DateTime.Now;
				m_battleStoryDataStorage = new BattleStoryDataStorage (m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
				TextLogWriter.Write("uni", "BattleStoryDataStorage >>> " + kTimespan.TotalSeconds);
			}
            return m_battleStoryDataStorage; 
        }
    }
    /// <summary>
    /// Third in the coroutine. The storages up to and including the next one are built in the same
    /// frame, because no yield comes before that point. Progress reaches 3/27, about 0.111.
    /// </summary>
    public MonsterDataStorage MonsterDataStorage
    {
        get
        {
			if (m_monsterDataStorage == null)
			{
                System.DateTime kStartDateTime = System.DateTime.Now;
				m_monsterDataStorage = new MonsterDataStorage (m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
				TextLogWriter.Write("uni", "MonsterDataStorage >>> " + kTimespan.TotalSeconds);
			}
            return m_monsterDataStorage; 
        }
    }
    /// <summary>
    /// Fourth in the coroutine, which builds it and then yields one frame before reporting 4/27,
    /// about 0.148, so this report arrives a frame after the construction finished.
    /// </summary>
    public MonsterPosGroupDataStorage MonsterPosGroupDataStorage
    {
        get
        {
			if (m_monsterPosGroupDataStorage == null)
			{
                System.DateTime kStartDateTime = System.DateTime.Now;
				m_monsterPosGroupDataStorage = new MonsterPosGroupDataStorage (m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
				TextLogWriter.Write("uni", "MonsterPosGroupDataStorage >>> " + kTimespan.TotalSeconds);
			}
            return m_monsterPosGroupDataStorage; 
        }
    }
    /// <summary>
    /// Left out of CheckReadLogicData; like SceneDataStorage, it is built only when first read.
    /// </summary>
    public MonsterGroupDataStorage MonsterGroupDataStorage
    {
        get
        {
			if (m_monsterGroupDataStorage == null)
			{
                System.DateTime kStartDateTime = System.DateTime.Now;
				m_monsterGroupDataStorage = new MonsterGroupDataStorage (m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
				TextLogWriter.Write("uni", "MonsterGroupDataStorage >>> " + kTimespan.TotalSeconds);
			}
            return m_monsterGroupDataStorage; 
        }
    }
    /// <summary>
    /// Fifth in the coroutine, reported as 5/27, about 0.185, in the frame right after the
    /// MonsterPosGroup pause.
    /// </summary>
    public CharacterDataStorage CharacterDataStorage
    {
        get
        {
			if (m_characterDataStorage == null)
			{
                System.DateTime kStartDateTime = System.DateTime.Now;
				m_characterDataStorage = new CharacterDataStorage (m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
				TextLogWriter.Write("uni", "CharacterDataStorage >>> " + kTimespan.TotalSeconds);
			}
            return m_characterDataStorage; 
        }
    }
    /// <summary>
    /// Sixth in the coroutine; progress 6/27, about 0.222.
    /// </summary>
    public PetDataStorage PetDataStorage
    {
        get
        {
			if (m_petDataStorage == null)
			{
                System.DateTime kStartDateTime = System.DateTime.Now;
				m_petDataStorage = new PetDataStorage (m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
				TextLogWriter.Write("uni", "PetDataStorage >>> " + kTimespan.TotalSeconds);
			}
            return m_petDataStorage; 
        }
    }
    /// <summary>
    /// Seventh in the coroutine, followed by a one-frame pause and then 7/27, about 0.259.
    /// </summary>
    public PassiveGroupDataStorage PassiveGroupDataStorage
    {
        get
        {
			if (m_passiveGroupDataStorage == null)
			{
                System.DateTime kStartDateTime = System.DateTime.Now;
				m_passiveGroupDataStorage = new PassiveGroupDataStorage (m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
				TextLogWriter.Write("uni", "PassiveGroupDataStorage >>> " + kTimespan.TotalSeconds);
			}
            return m_passiveGroupDataStorage; 
        }
    }
    /// <summary>
    /// Eighth in the coroutine, again followed by a one-frame pause before 8/27, about 0.296, so
    /// this is the only storage built in its frame.
    /// </summary>
    public PassiveDataStorage PassiveDataStorage
    {
        get
        {
			if (m_passiveDataStorage == null)
			{
                System.DateTime kStartDateTime = System.DateTime.Now;
				m_passiveDataStorage = new PassiveDataStorage (m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
				TextLogWriter.Write("uni", "PassiveDataStorage >>> " + kTimespan.TotalSeconds);
			}
            return m_passiveDataStorage; 
        }
    }
    /// <summary>
    /// Ninth in the coroutine; progress 9/27, one third.
    /// </summary>
    public GlobalValueDataStorage GlobalValueDataStorage
    {
        get
        {
			if (m_globalValueDataStorage == null)
			{
                System.DateTime kStartDateTime = System.DateTime.Now;
				m_globalValueDataStorage = new GlobalValueDataStorage (m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
				TextLogWriter.Write("uni", "GlobalValueDataStorage >>> " + kTimespan.TotalSeconds);
			}
            return m_globalValueDataStorage; 
        }
    }
    /// <summary>
    /// Tenth in the coroutine; progress 10/27, about 0.370.
    /// </summary>
    public TreasureDataStorage TreasureDataStorage
    {
        get
        {
			if (m_treasureDataStorage == null)
			{
                System.DateTime kStartDateTime = System.DateTime.Now;
				m_treasureDataStorage = new TreasureDataStorage (m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
				TextLogWriter.Write("uni", "TreasureDataStorage >>> " + kTimespan.TotalSeconds);
			}
            return m_treasureDataStorage; 
        }
    }
    /// <summary>
    /// Eleventh in the coroutine; progress 11/27, about 0.407.
    /// </summary>
    public ReincarnationDataStorage ReincarnationDataStorage
    {
        get
        {
			if (m_reincarnationDataStorage == null)
			{
                System.DateTime kStartDateTime = System.DateTime.Now;
				m_reincarnationDataStorage = new ReincarnationDataStorage (m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
				TextLogWriter.Write("uni", "ReincarnationDataStorage >>> " + kTimespan.TotalSeconds);
			}
            return m_reincarnationDataStorage; 
        }
    }
    /// <summary>
    /// Twelfth in the coroutine, followed by a one-frame pause before 12/27, about 0.444.
    /// </summary>
    public BattleTotalListDataStorage BattleTotalListDataStorage
    {
        get
        {
			if (m_battleTotalListDataStorage == null)
			{
                System.DateTime kStartDateTime = System.DateTime.Now;
				m_battleTotalListDataStorage = new BattleTotalListDataStorage (m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
				TextLogWriter.Write("uni", "BattleTotalListDataStorage >>> " + kTimespan.TotalSeconds);
			}
            return m_battleTotalListDataStorage; 
        }
    }
    /// <summary>
    /// Thirteenth in the coroutine; progress 13/27, about 0.481.
    /// </summary>
    public BattleTotalDataStorage BattleTotalDataStorage
    {
        get
        {
			if (m_battleTotalDataStorage == null)
			{
                System.DateTime kStartDateTime = System.DateTime.Now;
				m_battleTotalDataStorage = new BattleTotalDataStorage (m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
				TextLogWriter.Write("uni", "BattleTotalDataStorage >>> " + kTimespan.TotalSeconds);
			}
            return m_battleTotalDataStorage; 
        }
    }
    /// <summary>
    /// Fourteenth in the coroutine, and the first to push the reported fraction past one half, at
    /// 14/27, about 0.519.
    /// </summary>
    public RandomTableDataStorage RandomTableDataStorage
    {
        get
        {
			if (m_randomTableDataStorage == null)
			{
                System.DateTime kStartDateTime = System.DateTime.Now;
				m_randomTableDataStorage = new RandomTableDataStorage (m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
                TextLogWriter.Write ("uni", "RandomTableDataStorage >>> " + kTimespan.TotalSeconds);
			}
            return m_randomTableDataStorage; 
        }
    }
    /// <summary>
    /// Fifteenth in the coroutine; progress 15/27, about 0.556.
    /// </summary>
    public MissionDataStorage MissionDataStorage
    {
        get
        {
			if (m_missionDataStorage == null)
			{
                System.DateTime kStartDateTime = System.DateTime.Now;
				m_missionDataStorage = new MissionDataStorage (m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
                TextLogWriter.Write("uni", "MissionDataStorage >>> " + kTimespan.TotalSeconds);
			}
            return m_missionDataStorage; 
        }
    }
    /// <summary>
    /// Unlike the other properties, this one also sets EnableStringBag when it constructs. If
    /// Initialize has already run, the field is set, so this branch runs only after
    /// ResetDataStorage has cleared it, and it then passes m_kDatabasePath instead of Initialize's
    /// argument. Sixteenth in the coroutine, followed by a frame pause and 16/27, about 0.593.
    /// </summary>
    public StringBagStorage StringBagStorage
    {
        get
        {
            if (m_stringBagStorage == null)
            {
                System.DateTime kStartDateTime = System.DateTime.Now;
                m_stringBagStorage = new StringBagStorage(m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
                TextLogWriter.Write("uni", "StringBagStorage >>> " + kTimespan.TotalSeconds);

                // Raised here as well, so the flag is true whichever of the two paths created the
                // string storage.
                EnableStringBag = true;
            }
            return m_stringBagStorage;
        }
    }

    /// <summary>
    /// Seventeenth in the coroutine; progress 17/27, about 0.630. It is the first of eleven
    /// storages, Store through GameTip, that the coroutine builds in a single frame, since no yield
    /// follows the StringBag pause.
    /// </summary>
    public StoreDataStorage StoreDataStorage
    {
        get
        {
            if (m_storeDataStorage == null)
            {
                System.DateTime kStartDateTime = System.DateTime.Now;
                m_storeDataStorage = new StoreDataStorage(m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
                TextLogWriter.Write("uni", "StoreDataStorage >>> " + kTimespan.TotalSeconds);
            }

            return m_storeDataStorage;
        }
    }

    /// <summary>
    /// Eighteenth in the coroutine; progress 18/27, two thirds.
    /// </summary>
    public StoreSummonDataStorage StoreSummonDataStorage
    {
        get
        {
            if (m_storeSummonDataStorage == null)
            {
                System.DateTime kStartDateTime = System.DateTime.Now;
                m_storeSummonDataStorage = new StoreSummonDataStorage(m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
                TextLogWriter.Write("uni", "StoreSummonDataStorage >>> " + kTimespan.TotalSeconds);
            }
            return m_storeSummonDataStorage;
        }
    }

    /// <summary>
    /// Nineteenth in the coroutine; progress 19/27, about 0.704.
    /// </summary>
    public StoreProductDataStorage StoreProductDataStorage
    {
        get
        {
            if (m_storeProductDataStorage == null)
            {
                System.DateTime kStartDateTime = System.DateTime.Now;
                m_storeProductDataStorage = new StoreProductDataStorage(m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
                TextLogWriter.Write("uni", "StoreProductDataStorage >>> " + kTimespan.TotalSeconds);
            }
            return m_storeProductDataStorage;
        }
    }

    /// <summary>
    /// Twentieth in the coroutine; progress 20/27, about 0.741.
    /// </summary>
    public StorePackageDataStorage StorePackageDataStorage
    {
        get
        {
            if (m_storePackageDataStorage == null)
            {
                System.DateTime kStartDateTime = System.DateTime.Now;
                m_storePackageDataStorage = new StorePackageDataStorage(m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
                TextLogWriter.Write("uni", "StorePackageDataStorage >>> " + kTimespan.TotalSeconds);
            }
            return m_storePackageDataStorage;
        }
    }

    /// <summary>
    /// Twenty-first in the coroutine; progress 21/27, about 0.778.
    /// </summary>
    public StoreIAPDataStorage StoreIAPDataStorage
    {
        get
        {
            if (m_storeiapDataStorage == null)
            {
                System.DateTime kStartDateTime = System.DateTime.Now;
                m_storeiapDataStorage = new StoreIAPDataStorage(m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
                TextLogWriter.Write("uni", "StoreIAPDataStorage >>> " + kTimespan.TotalSeconds);
            }

            return m_storeiapDataStorage;
        }
    }

    /// <summary>
    /// Twenty-second in the coroutine; progress 22/27, about 0.815.
    /// </summary>
    public LoadingTipDataStorage LoadingTipDataStorage
    {
        get
        {
            if (m_loadingTipDataStorage == null)
            {
                System.DateTime kStartDateTime = System.DateTime.Now;
                m_loadingTipDataStorage = new LoadingTipDataStorage(m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
                TextLogWriter.Write("uni", "LoadingTipDataStorage >>> " + kTimespan.TotalSeconds);
            }
            return m_loadingTipDataStorage;
        }
    }

    /// <summary>
    /// Twenty-third in the coroutine; progress 23/27, about 0.852.
    /// </summary>
    public MailDataStorage MailDataStorage
    {
        get
        {
            if (m_mailDataStorage == null)
            {
                System.DateTime kStartDateTime = System.DateTime.Now;
                m_mailDataStorage = new MailDataStorage(m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
                TextLogWriter.Write("uni", "MailDataStorage >>> " + kTimespan.TotalSeconds);
            }
            return m_mailDataStorage;
        }
    }

    /// <summary>
    /// Twenty-fourth in the coroutine; progress 24/27, about 0.889.
    /// </summary>
    public AttendanceDataStorage AttendanceDataStorage
    {
        get
        {
            if (m_attendanceDataStorage == null)
            {
                System.DateTime kStartDateTime = System.DateTime.Now;
                m_attendanceDataStorage = new AttendanceDataStorage(m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
                TextLogWriter.Write("uni", "AttendanceDataStorage >>> " + kTimespan.TotalSeconds);
            }
            return m_attendanceDataStorage;
        }
    }

    /// <summary>
    /// Twenty-fifth in the coroutine; progress 25/27, about 0.926.
    /// </summary>
    public TutorialDataStorage TutorialDataStorage
    {
        get
        {
            if (m_tutorialDataStorage == null)
            {
                System.DateTime kStartDateTime = System.DateTime.Now;
                m_tutorialDataStorage = new TutorialDataStorage(m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
                TextLogWriter.Write("uni", "TutorialDataStorage >>> " + kTimespan.TotalSeconds);
            }
            return m_tutorialDataStorage;
        }
    }

    /// <summary>
    /// The property name drops the type's prefix, but the log line uses the full type name.
    /// Twenty-sixth in the coroutine and the last counted step, giving 26/27, about 0.963.
    /// </summary>
    public GameserviceAchivementDataStorage AchivementDataStorage
    {
        get
        {
            if (m_achivementDataStorage == null)
            {
                System.DateTime kStartDateTime = System.DateTime.Now;
                m_achivementDataStorage = new GameserviceAchivementDataStorage(m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
                TextLogWriter.Write("uni", "GameserviceAchivementDataStorage >>> " + kTimespan.TotalSeconds);
            }
            return m_achivementDataStorage;
        }
    }

    /// <summary>
    /// The last storage CheckReadLogicData reads; instead of a 27/27 report, it is followed
    /// directly by progress(true, 1).
    /// </summary>
    public GameTipDataStorage GameTipDataStorage
    {
        get
        {
            if (m_gameTipDataStorage == null)
            {
                System.DateTime kStartDateTime = System.DateTime.Now;
                m_gameTipDataStorage = new GameTipDataStorage(m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
                TextLogWriter.Write("uni", "GameTipDataStorage >>> " + kTimespan.TotalSeconds);
            }
            return m_gameTipDataStorage;
        }
    }

    /// <summary>
    /// Not read by CheckReadLogicData; its storage is constructed, timed and logged on the first
    /// read of this property.
    /// </summary>
    public WordFilterDataStorage WordFilterDataStorage
    {
        get
        {
            if (m_wordFilterDataStorage == null)
            {
                System.DateTime kStartDateTime = System.DateTime.Now;
                m_wordFilterDataStorage = new WordFilterDataStorage(m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
                TextLogWriter.Write("uni", "WordFilterDataStorage >>> " + kTimespan.TotalSeconds);
            }
            return m_wordFilterDataStorage;
        }
    }

    /// <summary>
    /// Also outside the coroutine's list, so the progress fraction never accounts for its loading
    /// time.
    /// </summary>
    public ContentsRankDataStorage ContentsRankDataStorage
    {
        get
        {
            if (m_contentsRankDataStorage == null)
            {
                System.DateTime kStartDateTime = System.DateTime.Now;
                m_contentsRankDataStorage = new ContentsRankDataStorage(m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
                TextLogWriter.Write("uni", "ContentsRankDataStorage >>> " + kTimespan.TotalSeconds);
            }
            return m_contentsRankDataStorage;
        }
    }

    /// <summary>
    /// Built lazily on first read only; ResetDataStorage clears it along with the others.
    /// </summary>
    public PackageTableDataStorage PackageTableDataStorage
    {
        get
        {
            if (m_packageTableDataStorage == null)
            {
                System.DateTime kStartDateTime = System.DateTime.Now;
                m_packageTableDataStorage = new PackageTableDataStorage(m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
                TextLogWriter.Write("uni", "PackageTableDataStorage >>> " + kTimespan.TotalSeconds);
            }
            return m_packageTableDataStorage;
        }
    }

    /// <summary>
    /// Built on first read; not one of the 27 reads in CheckReadLogicData.
    /// </summary>
    public BattleMonsterAttackDataStorage BattleMonsterAttackDataStorage
    {
        get
        {
            if (m_battleMonsterAttackDataStorage == null)
            {
                System.DateTime kStartDateTime = System.DateTime.Now;
                m_battleMonsterAttackDataStorage = new BattleMonsterAttackDataStorage(m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
                TextLogWriter.Write("uni", "BattleMonsterAttackDataStorage >>> " + kTimespan.TotalSeconds);
            }
            return m_battleMonsterAttackDataStorage;
        }
    }

    /// <summary>
    /// ResetDataStorage clears its field, after which the next read constructs a new instance and
    /// writes a new timing line.
    /// </summary>
    public BattleMonsterAttackMonsterDataStorage BattleMonsterAttackMonsterDataStorage
    {
        get
        {
            if (m_battleMonsterAttackMonsterDataStorage == null)
            {
                System.DateTime kStartDateTime = System.DateTime.Now;
                m_battleMonsterAttackMonsterDataStorage = new BattleMonsterAttackMonsterDataStorage(m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
                TextLogWriter.Write("uni", "BattleMonsterAttackMonsterDataStorage >>> " + kTimespan.TotalSeconds);
            }
            return m_battleMonsterAttackMonsterDataStorage;
        }
    }

    /// <summary>
    /// Loaded only on demand; the first caller waits for the whole construction within that call.
    /// </summary>
    public PetWarBotDataStorage PetWarBotDataStorage
    {
        get
        {
            if (m_petWarBotDataStorage == null)
            {
                System.DateTime kStartDateTime = System.DateTime.Now;
                m_petWarBotDataStorage = new PetWarBotDataStorage(m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
                TextLogWriter.Write("uni", "PetWarBotDataStorage >>> " + kTimespan.TotalSeconds);
            }
            return m_petWarBotDataStorage;
        }
    }

    /// <summary>
    /// Constructed on first read, not during CheckReadLogicData.
    /// </summary>
    public SymbolDamageDataStorage SymbolDamageDataStorage
    {
        get
        {
            if (m_symbolDamageDataStorage == null)
            {
                System.DateTime kStartDateTime = System.DateTime.Now;
                m_symbolDamageDataStorage = new SymbolDamageDataStorage(m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
                TextLogWriter.Write("uni", "SymbolDamageDataStorage >>> " + kTimespan.TotalSeconds);
            }
            return m_symbolDamageDataStorage;
        }
    }

    /// <summary>
    /// Loaded on demand only, and not part of the coroutine's progress count.
    /// </summary>
    public BattleStoryRandomBoxDataStorage BattleStoryRandomBoxDataStorage
    {
        get
        {
            if (m_battleStoryRandomBoxDataStorage == null)
            {
                System.DateTime kStartDateTime = System.DateTime.Now;
                m_battleStoryRandomBoxDataStorage = new BattleStoryRandomBoxDataStorage(m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
                TextLogWriter.Write("uni", "BattleStoryRandomBoxDataStorage >>> " + kTimespan.TotalSeconds);
            }
            return m_battleStoryRandomBoxDataStorage;
        }
    }

    /// <summary>
    /// The first read constructs it; every later read returns the cached instance until a reset.
    /// </summary>
    public CharacterLevelDataStorage CharacterLevelDataStorage
    {
        get
        {
            if (m_characterLevelDataStorage == null)
            {
                System.DateTime kStartDateTime = System.DateTime.Now;
                m_characterLevelDataStorage = new CharacterLevelDataStorage(m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
                TextLogWriter.Write("uni", "CharacterLevelDataStorage >>> " + kTimespan.TotalSeconds);
            }
            return m_characterLevelDataStorage;
        }
    }


    /// <summary>
    /// Same lazy build and timing log, outside the coroutine's order.
    /// </summary>
    public CollectionDataStorage CollectionDataStorage
    {
        get
        {
            if (m_collectionDataStorage == null)
            {
                System.DateTime kStartDateTime = System.DateTime.Now;
                m_collectionDataStorage = new CollectionDataStorage(m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
                TextLogWriter.Write("uni", "CollectionDataStorage >>> " + kTimespan.TotalSeconds);
            }
            return m_collectionDataStorage;
        }
    }

    /// <summary>
    /// Built on first read. ResetDataStorage clears its field among the first few even though it is
    /// declared near the end; the order of clearing makes no difference, since each line only nulls
    /// a field.
    /// </summary>
    public EquipmentDataStorage EquipmentDataStorage
    {
        get
        {
            if (m_equipmentDataStorage == null)
            {
                System.DateTime kStartDateTime = System.DateTime.Now;
                m_equipmentDataStorage = new EquipmentDataStorage(m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
                TextLogWriter.Write("uni", "EquipmentDataStorage >>> " + kTimespan.TotalSeconds);
            }
            return m_equipmentDataStorage;
        }
    }

    /// <summary>
    /// Last of the lazily built properties; like the others from BattleMonsterAttack on, it is
    /// absent from CheckReadLogicData.
    /// </summary>
    public PetStatusDataStorage PetStatusDataStorage
    {
        get
        {
			if (m_petStatusDataStorage == null)
			{
                System.DateTime kStartDateTime = System.DateTime.Now;
				m_petStatusDataStorage = new PetStatusDataStorage (m_kDatabasePath);
                System.TimeSpan kTimespan = System.DateTime.Now - kStartDateTime;
				TextLogWriter.Write("uni", "PetStatusDataStorage >>> " + kTimespan.TotalSeconds);
			}
            return m_petStatusDataStorage; 
        }
    }

    #endregion

    #region Base methods.

    /// <summary>
    /// Override of Initialize from TMonoSingleton. It creates the string storage with string.Empty
    /// rather than m_kDatabasePath and marks EnableStringBag, so a later read of StringBagStorage
    /// returns this instance without constructing, timing or logging.
    /// </summary>
    public override void Initialize()
    {
        m_stringBagStorage = new StringBagStorage(string.Empty);
        EnableStringBag = true;
    }

    public override void Destroy()
    {
    }

    /// <summary>
    /// Drops every cached storage so the next read of each property constructs and logs it again;
    /// the old objects are only dereferenced here, not disposed. The string storage is cleared too,
    /// so its next build goes through the StringBagStorage getter with m_kDatabasePath, while
    /// EnableStringBag keeps its current value.
    /// </summary>
    public void ResetDataStorage()
    {
        m_dungeonCreatureBatchDataStorage = null;
        m_sceneDataStorage = null;
        m_battleStoryDataStorage = null;
        m_equipmentDataStorage = null;
        m_petStatusDataStorage = null;
        m_monsterDataStorage = null;
        m_monsterPosGroupDataStorage = null;
        m_monsterGroupDataStorage = null;
        m_characterDataStorage = null;
        m_petDataStorage = null;
        m_passiveGroupDataStorage = null;
        m_passiveDataStorage = null;
        m_globalValueDataStorage = null;
        m_treasureDataStorage = null;
        m_reincarnationDataStorage = null;
        m_battleTotalListDataStorage = null;
        m_battleTotalDataStorage = null;
        m_randomTableDataStorage = null;
        m_missionDataStorage = null;
        m_stringBagStorage = null;

        m_storeDataStorage = null;
        m_storeSummonDataStorage = null;
        m_storeProductDataStorage = null;
        m_storePackageDataStorage = null;
        m_storeiapDataStorage = null;

        m_loadingTipDataStorage = null;
        m_mailDataStorage = null;
        m_attendanceDataStorage = null;
        m_tutorialDataStorage = null;
        m_achivementDataStorage = null;
        m_gameTipDataStorage = null;
        m_wordFilterDataStorage = null;
        m_contentsRankDataStorage = null;
        m_packageTableDataStorage = null;

        m_battleMonsterAttackDataStorage = null;
        m_battleMonsterAttackMonsterDataStorage = null;

        m_petWarBotDataStorage = null;

        m_symbolDamageDataStorage = null;
        m_battleStoryRandomBoxDataStorage = null;
        m_characterLevelDataStorage = null;
        m_collectionDataStorage = null;
    }
    #endregion
    #region Internal methods.

    void loadSystem(string path)
    {
    }

    /// <summary>
    /// Unity coroutine that forces 27 storages to load in a fixed order. After each one it calls
    /// progress(false, fraction), and once GameTipDataStorage is built it makes a final
    /// progress(true, 1) call. The callback is invoked without a null check, so passing null throws
    /// on the first report.
    /// </summary>
    public IEnumerator CheckReadLogicData(System.Action<bool, float> progress)
    {
        // Divisor for the fraction. There are 26 counted steps before the final call, so the last
        // false report is 26/27, about 0.963, and the jump to 1 comes with the true flag. Because
        // storageCount is a float, ++current / storageCount is never integer division.
        float storageCount = 27;
        float current = 0.0f;

        // Only a target for the property reads. Assigning each result here forces the getter to
        // run and requires every listed storage type to convert to LogicDataStorageBase, but the
        // value is never used afterwards.
        LogicDataStorageBase storageBase = null;

        // Reading through Instance builds a storage only if it is not already cached. Storages
        // loaded earlier, or by a previous run of this coroutine, return at once, and their step
        // only advances the fraction.
        storageBase = Instance.DungeonCreatureBatchDataStorage;
        progress(false, ++current / storageCount);

        storageBase = Instance.BattleStoryDataStorage;
        progress(false, ++current / storageCount);

        storageBase = Instance.MonsterDataStorage;
        progress(false, ++current / storageCount);

        storageBase = Instance.MonsterPosGroupDataStorage;
        // Returns control to Unity until the next frame. The coroutine does this at five points,
        // after MonsterPosGroup, PassiveGroup, Passive, BattleTotalList and StringBag, so the 27
        // loads run over six frames.
        yield return null;
        progress(false, ++current / storageCount);

        storageBase = Instance.CharacterDataStorage;
        progress(false, ++current / storageCount);

        storageBase = Instance.PetDataStorage;
        progress(false, ++current / storageCount);

        storageBase = Instance.PassiveGroupDataStorage;
        yield return null;
        progress(false, ++current / storageCount);

        storageBase = Instance.PassiveDataStorage;
        yield return null;
        progress(false, ++current / storageCount);

        storageBase = Instance.GlobalValueDataStorage;
        progress(false, ++current / storageCount);

        storageBase = Instance.TreasureDataStorage;
        progress(false, ++current / storageCount);

        storageBase = Instance.ReincarnationDataStorage;
        progress(false, ++current / storageCount);

        storageBase = Instance.BattleTotalListDataStorage;
        yield return null;
        progress(false, ++current / storageCount);

        storageBase = Instance.BattleTotalDataStorage;
        progress(false, ++current / storageCount);

        storageBase = Instance.RandomTableDataStorage;
        progress(false, ++current / storageCount);

        storageBase = Instance.MissionDataStorage;
        progress(false, ++current / storageCount);

        storageBase = Instance.StringBagStorage;
        yield return null;
        progress(false, ++current / storageCount);

        storageBase = Instance.StoreDataStorage;
        progress(false, ++current / storageCount);

        storageBase = Instance.StoreSummonDataStorage;
        progress(false, ++current / storageCount);

        storageBase = Instance.StoreProductDataStorage;
        progress(false, ++current / storageCount);

        storageBase = Instance.StorePackageDataStorage;
        progress(false, ++current / storageCount);

        storageBase = Instance.StoreIAPDataStorage;
        progress(false, ++current / storageCount);

        storageBase = Instance.LoadingTipDataStorage;
        progress(false, ++current / storageCount);

        storageBase = Instance.MailDataStorage;
        progress(false, ++current / storageCount);

        storageBase = Instance.AttendanceDataStorage;
        progress(false, ++current / storageCount);

        storageBase = Instance.TutorialDataStorage;
        progress(false, ++current / storageCount);

        storageBase = Instance.AchivementDataStorage;
        progress(false, ++current / storageCount);

        storageBase = Instance.GameTipDataStorage;
        // Reports completion with the flag set and a full fraction of 1 rather than 27/27; the
        // coroutine then ends without another yield.
        progress(true, 1);
    }
    #endregion
}
