/*
 * Declares two attributes: one for fields, which passes its hardware requirements to its base
 * attribute's constructor, and one for properties, which holds a single FeatureType set at
 * construction.
 */
using System;

namespace AdmConfigurator.Models.Device.Features
{
    [AttributeUsage(AttributeTargets.Field)]
    class HardwareSupportEndAttribute : HardwareSupportStartAttribute
    {
        public HardwareSupportEndAttribute(params HardwareRequirement[] requirements) : base(requirements)
        {

        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    class FeatureRequirementAttribute : Attribute
    {
        public FeatureType FeatureType { get; private set; }

        public FeatureRequirementAttribute(FeatureType featureType)
        {
            FeatureType = featureType;
        }
    }
}
