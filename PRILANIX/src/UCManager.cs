/*
 * Keeps one instance of T per string key and creates it lazily through the factory delegate the
 * first time findOrCreateUCByKey meets an unknown key. The factory starts unset, so
 * UCSimpleFactory must be assigned before any creation, while lookups, removals and Values work
 * without it. A key that is removed and later requested again gets a fresh instance from the
 * factory.
 */
using System;
using System.Collections.Generic;

namespace PRILANIX
{
    public class UCManager<T> where T : class
    {
        private Dictionary<String, T> dictUC = null;
        private CreateInstance<T> ucFactory = null;

        public CreateInstance<T> UCSimpleFactory
        {
            get
            {
                // Reading the property before it is assigned fails here, rather than with a
                // NullReferenceException when addUC invokes the delegate.
                if (this.ucFactory == null)
                {
                    throw new ArgumentNullException("ucFactory is not initialized");
                }
                else
                {
                    return this.ucFactory;
                }
            }
            set
            {
                ucFactory = value;
            }
        }
        public Dictionary<String, T>.ValueCollection Values
        {
            // This is a live view of the dictionary, so later adds and removals show up in it, and
            // adding or removing keys while enumerating it throws.
            get { return this.dictUC.Values; }
        }
        #region 构造函数
        public UCManager()
        {
            dictUC = new Dictionary<string, T>();

            this.UCSimpleFactory = null;
        }
        #endregion
        #region 查找与存储
        /// <summary>
        /// 查找类型实例
        /// 如果存在则返回存在的实例；如果第一次创建则通过委托创建后返回创建的实例
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public T findOrCreateUCByKey(string key)
        {
            if (this.dictUC.ContainsKey(key))
            {
                return this.dictUC[key];
            }

            return this.addUC(key);
        }

        /// <summary>
        /// 查找类型实例
        /// 如果存在则返回存在的实例；否则返回null
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public T findUCByKey(string key)
        {
            if (this.dictUC.ContainsKey(key))
            {
                return this.dictUC[key];
            }

            return null;
        }

        public bool removeUCByKey(string key)
        {
            if (this.dictUC.ContainsKey(key))
            {
                return dictUC.Remove(key);
            }
            return false;
        }
        /// <summary>
        /// 添加一个UC
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private T addUC(string key)
        {
            if (this.dictUC.ContainsKey(key))
            {
                return this.dictUC[key];
            }

            T uc = this.UCSimpleFactory(key);
            // A null from the factory is rejected before Add, so nothing is cached and the next
            // request for the same key calls the factory again.
            if (uc == null)
            {
                throw new ArgumentNullException("Unable to create new UC with key: " + key);
            }

            this.dictUC.Add(key, uc);
            return uc;
        }
        #endregion
    }
}
