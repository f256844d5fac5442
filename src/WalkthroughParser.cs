using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds walkthrough steps from text: one step per line, fields as "name: value" split by
/// semicolons.
/// </summary>
public class WalkthroughParser
{
    public Sprite[] arrowSprites;

    public WalkthroughParser(Sprite[] arrowSprites)
    {
        this.arrowSprites = arrowSprites;
    }

    #region Parsing

    public List<WalkthroughStep> Parse(string listText)
    {
        // output
        List<WalkthroughStep> steps = new();

        // Blank lines are skipped, so extra empty lines between steps are allowed.
        string[] linesInText = listText.Split('\n').Where(chunk => !string.IsNullOrWhiteSpace(chunk)).ToArray();

        foreach (string line in linesInText)
        {
            Dictionary<string, string> fields = GetFields(line);
            steps.Add(GetStep(fields));
        }

        return steps;
    }

    Dictionary<string, string> GetFields(string chunk)
    {
        // output
        Dictionary<string, string> fields = new();

        // find each field in line, applying where applicable: non-null, not whitespace
        string[] fieldsInLine = chunk.Split(';').Where(field => !string.IsNullOrWhiteSpace(field)).ToArray();

        foreach (string field in fieldsInLine)
        {
            // Only the first two parts are used, so any text after a second colon in a value is
            // dropped; a field without a colon throws.
            string[] fieldParts = field.Split(':');
            // Spaces are removed from the name so it matches a C# field name exactly.
            string fieldName = fieldParts[0].Replace(" ", "");
            string fieldValue = fieldParts[1].TrimStart();

            // add into list to be returned
            fields.Add(fieldName, fieldValue);
        }

        return fields;
    }

    WalkthroughStep GetStep(Dictionary<string, string> fields)
    {
        int length = fields.Count;
        // The step type is chosen only by field count, so each line must have exactly 7, 8, 12 or
        // 13 distinct fields.
        return length switch
        {
            7 => GetWalkthroughStep<WalkthroughStep>(fields),
            12 => GetWalkthroughStep<WalkthroughStepWithArrow>(fields),
            8 => GetWalkthroughStep<WalkthroughSkipStep>(fields),
            13 => GetWalkthroughStep<WalkthroughSkipStepWithArrow>(fields),
            _ => throw new Exception($"No suitible type for number of fields {length}."),
        };
    }

    #endregion
    #region Instance creation

    WalkthroughStep GetWalkthroughStep<TStep>(Dictionary<string, string> fields)
        where TStep : WalkthroughStep, new()
    {
        // value to return from function
        TStep step = new();

        foreach (KeyValuePair<string, string> fieldData in fields)
        {
            string fieldName = fieldData.Key;
            string fieldValue = fieldData.Value;

            SetFieldValue(step, fieldName, fieldValue);
        }

        return step;
    }

    void SetFieldValue(object obj, string fieldName, string value)
    {
        // find target field
        FieldInfo fieldInfo = obj.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public);

        // if it exists, set it by calculating appropriate value
        if (fieldInfo != null) fieldInfo.SetValue(obj, ProcessField(fieldInfo.FieldType, value));

        // if not found raise error exception
        else throw new Exception("Couldn't find field: " + fieldName + " in object.");
    }

    object ProcessField(Type fieldType, string value)
    {
        // find proper forms of value to set into: string, bool, Sprite, float, int, Vector2
        // using custom ParseFloat and ParseVectore functions to remove global separator differences
        // raise exception if no forms applied
        if (fieldType == typeof(string)) return value;

        if (fieldType == typeof(bool)) return bool.Parse(value);

        // Sprite indices in the text are 1-based; 0 or a value above the array length throws.
        if (fieldType == typeof(Sprite)) return arrowSprites[int.Parse(value) - 1];

        if (fieldType == typeof(float)) return CustomParseFloat(value);

        if (fieldType == typeof(int)) return int.Parse(value);

        if (fieldType == typeof(Vector2)) return ParseVector2(value);

        throw new Exception("Invalid field type found in step. " + fieldType.Name + ".");
    }

    // Parses a string xy value into a Vector2
    Vector2 ParseVector2(string value)
    {
        // remove all unnecessary information, then get each value and parse them
        string[] xy = value.Replace("(", "").Replace(")", "").Replace(" ", "").Split(',');
        // Needs at least two comma-separated parts; any extra ones are ignored.
        float x = CustomParseFloat(xy[0]), y = CustomParseFloat(xy[1]);
        return new(x, y);
    }

    // Parses a string to Float, using . as the decimal separator regardless of the machine's culture. Doesn't allow spaces.
    float CustomParseFloat(string value)
    {
        // since the custom decimal parsing property isn't available, the auto one will be needed, and will be created here
        // so that the same format can be read on machines with other culture settings
        // specialized format is: (-)?(00)?(0)(.)?(dddd)?, has no padding space options
        //d is a number above 0, it can be any amount of numbers after the decimal
        // ? means optional, a number can be there or not
        // ( ) means grouping

        float value_ = 0;
        float negative = 1;
        float currentDecimal = 0.1f;
        bool decimalNumberMode = false;

        // iterates through the string, tries to adjust value based on the string value, using the expected format
        // value becomes cumulitive value over adding the string one number at a time
        for (int i = 0; i < value.Length; i++)
        {
            char current = value[i];

            // A '-' anywhere makes the whole number negative, not only at the start.
            if (current == '-') negative = -1;

            else if (current == '.') decimalNumberMode = true;

            else if (current >= '0' && current <= '9')
            {
                // if decimal character
                // add to final value, by first removing the ascii offset, and multiplying it by the decimal place
                // then adjust the next decimal place
                if (decimalNumberMode)
                {
                    // Digits after the point add decreasing place values: "1.25" gives 1 + 0.2 +
                    // 0.05.
                    value_ += (current - '0') * currentDecimal;
                    currentDecimal *= 0.1f;
                }
                // if not decimal character, just push the current value down one place
                else value_ = value_ * 10f + (current - '0');
            }
            // else error
            else throw new FormatException($"Unexpected character '{current}' in input string.");
        }

        return value_ * negative;
    }

    #endregion
}
