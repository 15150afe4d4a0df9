/*
 * Holds the user's pet list and the saved collection record of which pet data ids have been owned.
 * Adding a pet records it in the collection, stacks eggs by data id, registers non-egg passives
 * with the user's passive set, saves the pet, and updates the collection-count passive conditions.
 * Removal decrements stacks or deletes the saved entry. ReincarnationPets resets every pet and
 * writes them all back in one save.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UserPet
{
    public List<Pet> pets;
    public DSClientData.PetCollectionInfoList petCollectionInfoList;

    /// <summary>
    /// Loads the collection record first; if nothing is saved, an empty one is created.
    /// </summary>
    public UserPet()
    {
        UpdateUserPetCollectionInfoList();
        pets = new List<Pet>();
    }

    /// <summary>
    /// Static, so subscribers hear about additions from any UserPet. It fires on every AddPet call,
    /// including when an egg was stacked onto an existing entry and the passed pet was not stored.
    /// </summary>
    public static event Action<Pet> NewPetAdded;

    public void UpdateUserPetCollectionInfoList()
    {
        petCollectionInfoList = ClientSaveData.LoadPetCollectionInfoList();
        if (petCollectionInfoList == null)
        {
            petCollectionInfoList = new DSClientData.PetCollectionInfoList();
        }
    }

    public Pet FindPet(int petId)
    {
        return pets.Find(x => x.id == petId);
    }

    public Pet FindPet(ulong petInstanceId)
    {
        return pets.Find(x => x.instanceId == petInstanceId);
    }

    /// <summary>
    /// Records each pet in the collection, then adopts the given list itself as the pet list rather
    /// than copying it; passives are not registered here, AddPetPassives does that.
    /// </summary>
    public void AddPetList(List<Pet> pets)
    {
        for(int petsIndex = 0; petsIndex < pets.Count; ++petsIndex)
        {
            AddCollectionData(pets[petsIndex]);
        }
        this.pets = pets;
    }

    /// <summary>
    /// Only kPet types are recorded, with one entry per data id; the save happens only when a new
    /// entry was appended.
    /// </summary>
    public void AddCollectionData(Pet pet)
    {
        bool isUpdated = false;
        if (pet.petType == PetType.kPet)
        {
            DSClientData.PetCollectionInfo petCollectionInfo = petCollectionInfoList.petCollectionInfoList.Find(x => x.dataId == pet.id);
            if (petCollectionInfo == null)
            {
                petCollectionInfo = new DSClientData.PetCollectionInfo();
                petCollectionInfo.dataId = pet.id;
                petCollectionInfoList.petCollectionInfoList.Add(petCollectionInfo);

                isUpdated = true;
            }
        }

        if (isUpdated)
        {
            ClientSaveData.SavePetCollectionInfoList(petCollectionInfoList);
        }
    }

    /// <summary>
    /// Applies the same rule as the single-pet overload but saves at most once for the whole list.
    /// </summary>
    public void AddCollectionData(List<Pet> petList)
    {
        bool isUpdated = false;
        for (int petIndex = 0; petIndex < petList.Count; ++petIndex)
        {
            if (petList[petIndex].petType == PetType.kPet)
            {
                DSClientData.PetCollectionInfo petCollectionInfo = petCollectionInfoList.petCollectionInfoList.Find(x => x.dataId == petList[petIndex].id);
                if (petCollectionInfo == null)
                {
                    petCollectionInfo = new DSClientData.PetCollectionInfo();
                    petCollectionInfo.dataId = petList[petIndex].id;
                    petCollectionInfoList.petCollectionInfoList.Add(petCollectionInfo);

                    isUpdated = true;
                }
            }
        }

        if (isUpdated)
        {
            ClientSaveData.SavePetCollectionInfoList(petCollectionInfoList);
        }
    }

    public void AddPetPassives()
    {
        for (int petsIndex = 0; petsIndex < pets.Count; ++petsIndex)
        {
            addPetPassive(pets[petsIndex]);
        }
    }

    /// <summary>
    /// An egg whose data id is already present raises that entry's count and saves it; otherwise
    /// the egg is stored and saved. Non-eggs are always appended, their passives registered and the
    /// pet saved before condition counts are refreshed, so the new pet is included in the counts.
    /// </summary>
    public void AddPet(Pet pet, bool checkCollection = true)
    {
        AddCollectionData(pet);

        if (pet.petType == PetType.kEgg)
        {
            var findPet = pets.Find(x => x.id == pet.id);
            if (findPet != null)
            {
                findPet.AddCount(1);
                findPet.SavePetData();
            }
            else
            {
                pets.Add(pet);
                pet.SavePetData();
            }
        }
        else
        {
            pets.Add(pet);

            addPetPassive(pet);
            
            pet.SavePetData();

            if (checkCollection)
            {
                updateCollectPetPassiveCondition(pet.grade, pet.data.symbol);
            }

            // The first-pet tutorial triggers only when exactly one kPet is now in the list.
            var petList = pets.FindAll(x => x.petType == PetType.kPet);
            if (petList.Count == 1)
            {
                TutorialManager.Instance.CheckTutorialOpenCount(TutorialManager.TutorialOpenCondition.kGetFirstPet, 1);
            }
        }

        NewPetAdded?.Invoke(pet);
    }

    public bool ContainPetId(int petId)
    {
        return pets.Find(x => x.id == petId) != null;
    }

    /// <summary>
    /// A stacked entry loses one from its count and is saved again; the last one is removed both
    /// from the list and from saved data.
    /// </summary>
    public void RemovePet(Pet pet)
    {
        if (pet.count > 1)
        {
            pet.count -= 1;

            pet.SavePetData();
        }
        else
        {
            pet.count = 0;
            pets.Remove(pet);
            pet.RemovePetData();
        }
    }

    private void addPetPassive(Pet pet)
    {
        for (int passiveIndex = 0; passiveIndex < pet.passives.Count; ++passiveIndex)
        {
            UserManager.Instance.userPlayer.userPassive.AddPassive(pet.passives[passiveIndex]);
        }
    }

    /// <summary>
    /// Sets absolute counts, not increments, on four condition types whose ids are derived
    /// arithmetically. For grade 2 and symbol 3 they are 711 + 3 = 714, 721 + 10 = 731 and 731 + 3
    /// = 734, plus the fixed total-count type. The total and per-symbol counts include eggs,
    /// because they count list entries of any type.
    /// </summary>
    private void updateCollectPetPassiveCondition(int grade, int symbol)
    {
        var passives = UserManager.Instance.userPlayer.userPassive.GetPassives(PassiveConditionType.kPetCollectionCount_Infinite_All);
        double petCount = pets.Count;
        for (int passiveIndex = 0; passiveIndex < passives.Count; ++passiveIndex)
        {
            passives[passiveIndex].AddConditionCount(petCount);
        }

        passives = UserManager.Instance.userPlayer.userPassive.GetPassives((PassiveConditionType)(711 + symbol));
        petCount = pets.FindAll(x => x.data.symbol == symbol).Count;
        for (int passiveIndex = 0; passiveIndex < passives.Count; ++passiveIndex)
        {
            passives[passiveIndex].AddConditionCount(petCount);
        }

        int conditionOffset = (10 * (grade - 1));
        var petConditionType = (PassiveConditionType)(721 + conditionOffset);
        passives = UserManager.Instance.userPlayer.userPassive.GetPassives(petConditionType);
        petCount = pets.FindAll(x => x.grade == grade).Count;
        for (int passiveIndex = 0; passiveIndex < passives.Count; ++passiveIndex)
        {
            passives[passiveIndex].AddConditionCount(petCount);
        }

        conditionOffset = conditionOffset + symbol;
        var petConditionType2 = (PassiveConditionType)(721 + conditionOffset);
        passives = UserManager.Instance.userPlayer.userPassive.GetPassives(petConditionType2);
        petCount = pets.FindAll(x => x.grade == grade && x.data.symbol == symbol).Count;
        for (int passiveIndex = 0; passiveIndex < passives.Count; ++passiveIndex)
        {
            passives[passiveIndex].AddConditionCount(petCount);
        }
    }

    /// <summary>
    /// With desc true the Desc comparers are used; a sort type with no case leaves the order
    /// unchanged.
    /// </summary>
    public void SortPetList(PetSortType type, bool desc = true)
    {
        if (desc)
        {
            switch (type)
            {
                case PetSortType.Level:
                    pets.Sort(Pet.SortByLevelDesc);
                    break;
                case PetSortType.Attack:
                    pets.Sort(Pet.SortByAttackPowerDesc);
                    break;
                case PetSortType.Health:
                    pets.Sort(Pet.SortByHealthDesc);
                    break;
                case PetSortType.Symbol:
                    pets.Sort(Pet.SortBySymbolDesc);
                    break;
                case PetSortType.Type:
                    pets.Sort(Pet.SortByTypeDesc);
                    break;
                default:
                    break;
            }
        }
        else
        {
            switch (type)
            {
                case PetSortType.Level:
                    pets.Sort(Pet.SortByLevel);
                    break;
                case PetSortType.Attack:
                    pets.Sort(Pet.SortByAttackPower);
                    break;
                case PetSortType.Health:
                    pets.Sort(Pet.SortByHealth);
                    break;
                case PetSortType.Symbol:
                    pets.Sort(Pet.SortBySymbol);
                    break;
                case PetSortType.Type:
                    pets.Sort(Pet.SortByType);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Resets each pet, then copies its fields into the matching saved entry found by instanceId,
    /// updating passive levels by id or appending missing passives. Pets with no saved entry are
    /// reset in memory but not written. The whole list is saved once at the end.
    /// </summary>
    public void ReincarnationPets()
    {
        DSClientData.PetGrowthInfoList petGrowthList = ClientSaveData.LoadPetGrowthInfoList(true);

        for (int petIndex = 0; petIndex < pets.Count; ++petIndex)
        {
            pets[petIndex].ReincarnationPet();

            DSClientData.PetGrowthInfo petInfo = petGrowthList.petInfoList.Find(x => x.instanceId == pets[petIndex].instanceId);
            if (petInfo != null)
            {
                petInfo.instanceId = pets[petIndex].instanceId;
                petInfo.dataId = pets[petIndex].id;
                petInfo.awaken = pets[petIndex].awaken;
                petInfo.grade = pets[petIndex].grade;
                petInfo.petLevel = pets[petIndex].level;
                petInfo.statLevel = pets[petIndex].statLevel;
                petInfo.count = pets[petIndex].count;
                petInfo.reviveTime = pets[petIndex].reviveTime; ;

                for (int passiveIndex = 0; passiveIndex < pets[petIndex].passives.Count; ++passiveIndex)
                {
                    var passiveInfo = petInfo.passiveInfos.Find(x => x.id == pets[petIndex].passives[passiveIndex].id);
                    if (passiveInfo != null)
                    {
                        passiveInfo.id = pets[petIndex].passives[passiveIndex].id;
                        passiveInfo.level = pets[petIndex].passives[passiveIndex].level;
                    }
                    else
                    {
                        var newPassiveInfo = new DSClientData.PassiveSkillInfo();
                        newPassiveInfo.id = pets[petIndex].passives[passiveIndex].id;
                        newPassiveInfo.level = pets[petIndex].passives[passiveIndex].level;
                        petInfo.passiveInfos.Add(newPassiveInfo);
                    }
                }
            }
        }

        ClientSaveData.SavePetGrowthInfoList(petGrowthList);
    }
}
