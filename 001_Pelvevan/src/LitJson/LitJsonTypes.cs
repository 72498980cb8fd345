/*
 * Internal LitJson types: context states for reading and writing, delegates for custom export,
 * import and wrapper creation, and cached member metadata that records whether a member is a field
 * or a property.
 */
using System;
using System.Reflection;

namespace LitJson
{
    internal enum Condition
    {
        InArray = 0,
        InObject = 1,
        NotAProperty = 2,
        Property = 3,
        Value = 4,
    }

    public delegate void ExporterFunc(object obj, JsonWriter writer);

    public delegate object ImporterFunc(object input);

    internal struct PropertyMetadata
    {
        public MemberInfo Info;
        public bool IsField;
        public Type Type;
    }

    public delegate IJsonWrapper WrapperFactory();
}
