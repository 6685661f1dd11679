/*
 * Holds one expected code-completion entry for tests: item text plus insight and object types.
 * Each is a plain get/set property, with ItemValue starting as an empty string and the two enums
 * at their defaults.
 */
namespace Quest.Toad.Tests.CodeCompletion {
    public class CcExpectedRecord {
        string _itemValue = string.Empty;
        Quest.Toad.CodeInsight.InsightItemTypeEnum _insightType;
        Quest.Toad.Db.ToadObjectType _objectType;

        public CcExpectedRecord() { }

        public string ItemValue {
            get { return _itemValue; }
            set { _itemValue = value; }
        }
        public Quest.Toad.CodeInsight.InsightItemTypeEnum InsightTypeEnum {
            get { return _insightType; }
            set { _insightType = value; }
        }
        public Quest.Toad.Db.ToadObjectType ObjectTypeEnum {
            get { return _objectType; }
            set { _objectType = value; }
        }
    }
}
