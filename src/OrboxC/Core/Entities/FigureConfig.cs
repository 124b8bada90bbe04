/*
 * Pairs a figure class with its type attribute; being a struct, a default instance has both
 * FigureType and Metadata null.
 */
using System;
using OrboxC.Core.Entities.Attributes;

namespace OrboxC.Core.Entities
{
    public struct FigureConfig
    {
        private readonly FigureTypeAttribute metadata;
        private readonly Type type;

        public FigureConfig(Type type, FigureTypeAttribute attrubute)
        {
            this.type = type;
            this.metadata = attrubute;
        }

        public Type FigureType
        {
            get { return type; }
        }

        public FigureTypeAttribute Metadata
        {
            get { return metadata; }
        }
    }
}
