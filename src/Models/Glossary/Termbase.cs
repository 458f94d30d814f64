/*
 * A termbase's id, name and access right, all fixed at construction, plus a list of dictionary
 * summaries that starts empty and is filled afterwards.
 */
using System;
using System.Collections.Generic;

namespace DeepL.Models.Glossary
{
    public class Termbase
    {
        public Termbase(Guid id, string name, TermbaseRight right)
        {
            this.Id = id;
            this.Name = name;
            this.Right = right;
        }

        public Guid Id { get; }

        public string Name { get; }

        public TermbaseRight Right { get; }

        public List<TermDictionaryInfo> TermDictionaryInfos { get; } = new List<TermDictionaryInfo>();
    }
}
