/*
 * Builds analytics event strings and maps cost types, pet symbols and pet grades to analytics enum
 * members, by name for costs and by offset for pets.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The game's analytics events. There is no analytics service here: each event is kept in
/// Events as "category/action/label/value".
/// </summary>
public static class DSGoogleAnalyticsV4Support
{
    public static readonly List<string> Events = new List<string>();

    public static void LogEvent(AnalyticsCategory category, AnalyticsAction action, string label, double value)
    {
        Events.Add(string.Format("{0}/{1}/{2}/{3}", category, action, label, value));
    }

    /// <summary>
    /// With no action, its slot stays empty, giving "category//label/value".
    /// </summary>
    public static void LogEvent(AnalyticsCategory category, string label, double value)
    {
        Events.Add(string.Format("{0}//{1}/{2}", category, label, value));
    }

    /// <summary>
    /// Substring(1) drops the first character of the cost type's name, so kX parses as Add_X;
    /// Enum.Parse throws when no such category exists.
    /// </summary>
    public static AnalyticsCategory GetAddCostCategory(CostType type)
    {
        return (AnalyticsCategory)Enum.Parse(typeof(AnalyticsCategory), "Add_" + type.ToString().Substring(1));
    }

    public static AnalyticsCategory GetConsumeCostCategory(CostType type)
    {
        return (AnalyticsCategory)Enum.Parse(typeof(AnalyticsCategory), "Consume_" + type.ToString().Substring(1));
    }

    /// <summary>
    /// Shifts from PetGradeUp_Hammer by the symbol's distance from kHammer, so categories must
    /// follow symbol order.
    /// </summary>
    public static AnalyticsCategory GetPetGradeUpCategory(Pet pet)
    {
        return AnalyticsCategory.PetGradeUp_Hammer + (pet.data.symbol - SymbolType.kHammer);
    }

    /// <summary>
    /// Grade 2 maps to PetGrade_2, grade 3 to the member after it.
    /// </summary>
    public static AnalyticsAction GetPetGradeAction(Pet pet)
    {
        return AnalyticsAction.PetGrade_2 + (pet.grade - 2);
    }
}
