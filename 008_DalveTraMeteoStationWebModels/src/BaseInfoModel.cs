/*
 * Holds the measurements taken at one time, grouped into lists by measure type, and offers helpers
 * to filter, reorder, extend, merge and look up those lists. Add, Complement and Overwrite change
 * Measures in place. Sort and InsertAfter replace Measures with a newly built dictionary whose
 * keys are added in the wanted sequence. The lookups return null when Measures is null or lacks
 * the type, while the other members expect Measures to be set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalveTra.MeteoStation.Web.Models.Enum;


namespace DalveTra.MeteoStation.Web.Models
{
    public class BaseInfoModel
    {
        /// <summary>
        /// Time.
        /// </summary>
        public DateTimeOffset Time { get; set; }

        /// <summary>
        /// Sensor measurements.
        /// </summary>
        public Dictionary<MeasureType, List<SensorMeasureModel>> Measures { get; set; }

        /// <summary>
        /// Separates only selected sensors.
        /// </summary>
        public Dictionary<MeasureType, List<SensorMeasureModel>> GetMeasures(IEnumerable<SensorIdentifier> sensors)
        {
            // A key is kept when some requested sensor has that measure type and at least one
            // measurement under the key has that sensor's port. The whole list for the key is
            // kept, including measurements on other ports.
            return this.Measures
                .Where(x => sensors.Any(s =>
                    s.MeasureType == x.Key && x.Value.Any(v => v.Port == s.Port)))
                .ToDictionary(x => x.Key, x => x.Value);
        }

        /// <summary>
        /// Sorts the measurements by MeasureType according to specified order.
        /// </summary>
        public void Sort(params MeasureType[] order)
        {
            // Intersect keeps the sequence of order and drops types absent from Measures, then the
            // remaining types follow; e.g. keys A, B, C with order C, D, A give C, A, B.
            var newOrder = new List<MeasureType>(order.Intersect(this.Measures.Keys));
            newOrder.AddRange(this.Measures.Keys.Except(order));

            this.Measures = newOrder.ToDictionary(x => x, x => this.Measures[x]);
        }

        /// <summary>
        /// Inserts items after measureType. If there is no matching measure type then new items are inserted to the end of the collection.
        /// </summary>
        public void InsertAfter(MeasureType measureType, params SensorMeasureModel[] lists)
        {
            if (lists.Any())
            {
                if (this.Measures.ContainsKey(measureType))
                {
                    var done = false;
                    var result = new Dictionary<MeasureType, List<SensorMeasureModel>>();

                    foreach (var measure in this.Measures)
                    {
                        result.Add(measure.Key, measure.Value);

                        if (measure.Key == measureType)
                        {
                            // Items whose type already has a list are appended to that existing
                            // list, which result shares. Items of new types become entries added
                            // to result right after measureType's entry.
                            Add(this.Measures, lists.Where(x => this.Measures.ContainsKey(x.MeasureType)));
                            Add(result, lists.Where(x => !this.Measures.ContainsKey(x.MeasureType)));

                            done = true;
                        }
                    }

                    if (!done)
                    {
                        Add(result, lists);
                    }

                    this.Measures = result;
                }
                else
                {
                    // Without the anchor type, items go through the same grouping path as Add, so
                    // new types are added after the existing ones.
                    Add(this.Measures, lists);
                }
            }
        }

        public void Add(params SensorMeasureModel[] items)
        {
            Add(this.Measures, items);
        }

        private static void Add(Dictionary<MeasureType, List<SensorMeasureModel>> target, IEnumerable<SensorMeasureModel> items)
        {
            // Items are grouped by type so each type is handled once; e.g. three items of type A
            // and one of type B extend A's list by three and give B a list of one if B was absent.
            foreach (var group in items.GroupBy(x => x.MeasureType))
            {
                if (target.ContainsKey(group.Key))
                {
                    target[group.Key].AddRange(group);
                }
                else
                {
                    target.Add(group.Key, group.ToList());
                }
            }
        }

        public void Complement(MeasureInfoModel other)
        {
            foreach (var measure in other.Measures)
            {
                if (this.Measures.ContainsKey(measure.Key))
                {
                    // Only measurements whose port is not yet present under this type are added,
                    // so existing values win over those of other. A type missing here takes
                    // other's whole list.
                    var data = measure.Value.Where(x => !this.Measures[measure.Key].Any(z => z.Port == x.Port)).ToArray();

                    this.Measures[measure.Key].AddRange(data);
                }
                else
                {
                    this.Measures.Add(measure.Key, measure.Value);
                }
            }
        }

        public void Overwrite(MeasureInfoModel other)
        {
            foreach (var otherSensorMeasure in other.Measures)
            {
                if (this.Measures.ContainsKey(otherSensorMeasure.Key))
                {
                    foreach (var item in otherSensorMeasure.Value)
                    {
                        // A measurement counts as the same when port, trait and aggregation method
                        // all match. The first match is removed and the new item appended, so a
                        // replaced item moves to the end of the list.
                        var measure = this.Measures[otherSensorMeasure.Key].FirstOrDefault(x => x.Port == item.Port && x.Trait == item.Trait && x.AggregationMethod == item.AggregationMethod);

                        if (measure != null)
                        {
                            this.Measures[otherSensorMeasure.Key].Remove(measure);
                        }

                        this.Measures[otherSensorMeasure.Key].Add(item);
                    }
                }
                else
                {
                    this.Measures.Add(otherSensorMeasure.Key, otherSensorMeasure.Value);
                }
            }
        }

        public IEnumerable<SensorMeasureModel> GetSensorMeasureModels(MeasureType measureType)
        {
            if (this.Measures != null && this.Measures.ContainsKey(measureType))
            {
                return this.Measures[measureType];
            }

            return null;
        }

        public SensorMeasureModel GetSensorMeasureModel(MeasureType measureType, int port = 0)
        {
            if (this.Measures != null && this.Measures.ContainsKey(measureType))
            {
                // If any measurement carries a port, port is matched against it; otherwise port is
                // used as a list index, e.g. three portless measurements and port 1 give the
                // second one.
                if (this.Measures[measureType].Any(x => x.Port != null))
                {
                    return this.Measures[measureType].FirstOrDefault(x => x.Port == port);
                }
                else
                {
                    if (port < this.Measures[measureType].Count)
                    {
                        return this.Measures[measureType][port];
                    }
                }
            }

            return null;
        }

        public SensorMeasureModel GetSensorMeasureModel(MeasureType measureType, AggregationMethod aggregationMethod)
        {
            if (this.Measures != null && this.Measures.ContainsKey(measureType))
            {
                return this.Measures[measureType].FirstOrDefault(x => x.AggregationMethod == aggregationMethod);
            }

            return null;
        }

        public SensorMeasureModel GetSensorMeasureModel(MeasureType measureType, string trait, string unit = null)
        {
            if (this.Measures != null && this.Measures.ContainsKey(measureType))
            {
                var measure = this.Measures[measureType].Where(x => x.Trait == trait);

                // Unit narrows the trait match only when it is given and not blank, and the first
                // remaining match is returned.
                if (!string.IsNullOrWhiteSpace(unit))
                {
                    measure = measure.Where(x => x.Unit == unit);
                }

                return measure.FirstOrDefault();
            }

            return null;
        }
    }
}
