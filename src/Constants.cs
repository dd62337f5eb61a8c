/*
 * Holds the table of constants shown by the references view. The constructor leaves filling Items
 * to InitConstants, and each Constant supplies its name, value, units and a list of detail rows.
 */
namespace FenveVo {
  #region Class Constants

  public partial class Constants
  {
    public Constant[] Items;

    public Constants() {
      InitConstants();
    }
    public struct Constant : Controls.References.IReferenceItem
    {
      public string Name;
      public string Value;
      public float Uncertainty;
      public string Units;
      public Enums.ConstantGroups Group;

      public Constant(string name, string val, float uncertainty, string units, Enums.ConstantGroups group) {
        Name = name;
        // Values are written with a period and converted to the app's decimal separator, so
        // "6.674" becomes "6,674" where the separator is a comma.
        Value = val.Replace(".", App.NumberDecimalSeparator);
        Uncertainty = uncertainty;
        Units = units;
        Group = group;
      }

      public string GetName() { return Name; }
      public string GetValue() { return Value; }
      public string GetUnits() { return Units; }
      public Controls.References.ReferenceDetail[] GetReferenceDetails() {
        // An uncertainty of zero is shown as "(exact)" and is not marked recallable.
        string uncertainty = Uncertainty.ToString();

        // The value and its uncertainty (the ones with a value can be recalled)
        return new Controls.References.ReferenceDetail[] {
          new Controls.References.ReferenceDetail(Name, "Name:", Name, false, "", "", this, ""),
          new Controls.References.ReferenceDetail(Name, "Value:", FormatValue(Value, Units), true, Value, Units, this, ""),
          new Controls.References.ReferenceDetail(Name + " uncertainty", "Uncertainty:", Uncertainty > 0 ? FormatValue(uncertainty, Units) : "(exact)", Uncertainty > 0, uncertainty, Units, this, ""),
          new Controls.References.ReferenceDetail(Name, "Group:", Enums.Names.GetName(Group), false, "", "", this, "")
        };
      }
    }
  }

  #endregion
}
